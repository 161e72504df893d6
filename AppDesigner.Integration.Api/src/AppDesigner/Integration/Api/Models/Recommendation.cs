/*
 * Describes a recommendation together with its owner, its category and three lists of related
 * records, as exchanged with the integration API in JSON. Scalar fields are nullable so absent
 * JSON keys stay null, and the collections are null rather than empty when not supplied. Validate
 * is the only check. It demands a Name, then asks the category and every non-null entry of the
 * three lists to validate themselves, so a single call checks what is loaded below this object.
 * Owner is not part of that walk.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class Recommendation
    {
        /// <summary>
        /// Initializes a new instance of the Recommendation class.
        /// </summary>
        public Recommendation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Recommendation class.
        /// </summary>
        public Recommendation(string name, long? id = default(long?), System.Guid? universalId = default(System.Guid?), long? ownerId = default(long?), System.Guid? categoryId = default(System.Guid?), bool? isSoftDeleted = default(bool?), RecommendationCategory category = default(RecommendationCategory), User owner = default(User), IList<RecommendationAccess> recommendationAccess = default(IList<RecommendationAccess>), IList<RecommendationRunAccess> recommendationRunAccess = default(IList<RecommendationRunAccess>), IList<RecommendationVersion> recommendationVersion = default(IList<RecommendationVersion>))
            
        {
            // Name is the only constructor parameter without a default, yet the parameterless
            // constructor leaves it null. An instance built that way, or read from JSON without a
            // Name, fails Validate until Name is set.
            Id = id;
            UniversalId = universalId;
            Name = name;
            OwnerId = ownerId;
            CategoryId = categoryId;
            IsSoftDeleted = isSoftDeleted;
            Category = category;
            Owner = owner;
            RecommendationAccess = recommendationAccess;
            RecommendationRunAccess = recommendationRunAccess;
            RecommendationVersion = recommendationVersion;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "OwnerId")]
        public long? OwnerId { get; set; }

        [JsonProperty(PropertyName = "CategoryId")]
        public System.Guid? CategoryId { get; set; }

        [JsonProperty(PropertyName = "IsSoftDeleted")]
        public bool? IsSoftDeleted { get; set; }

        [JsonProperty(PropertyName = "Category")]
        public RecommendationCategory Category { get; set; }

        /// <summary>
        /// Owner is never passed to a Validate call, so its contents are not checked by this class.
        /// </summary>
        [JsonProperty(PropertyName = "Owner")]
        public User Owner { get; set; }

        [JsonProperty(PropertyName = "RecommendationAccess")]
        public IList<RecommendationAccess> RecommendationAccess { get; set; }

        [JsonProperty(PropertyName = "RecommendationRunAccess")]
        public IList<RecommendationRunAccess> RecommendationRunAccess { get; set; }

        [JsonProperty(PropertyName = "RecommendationVersion")]
        public IList<RecommendationVersion> RecommendationVersion { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A null Name throws ValidationException with CannotBeNull and the property name
            // "Name". An empty string passes, since only null is tested.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            // The nested checks run only after Name has passed. The first element that throws
            // stops the walk, so elements after it are not checked.
            if (Category != null)
            {
                Category.Validate();
            }
            if (RecommendationAccess != null)
            {
                foreach (var element in RecommendationAccess)
                {
                    // Null entries inside a list are skipped rather than rejected, so a list such
                    // as [null, access] validates only its second entry.
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (RecommendationRunAccess != null)
            {
                foreach (var element in RecommendationRunAccess)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (RecommendationVersion != null)
            {
                foreach (var element in RecommendationVersion)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
        }
    }
}
