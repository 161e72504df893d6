/*
 * Carries a business case for an application: a process description, a document link, a value
 * type, a currency, free-text content, three nullable double figures and two timestamps, mapped to
 * JSON under the attribute keys. Four strings are required: BusinessProcess, ValueType, Currency
 * and Content. The constructor takes these first, and Validate rejects them when null. Validate
 * then applies maximum lengths to three of them and to the optional DocumentLink, and checks the
 * linked Application last.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;

    public class BusinessCase
    {
        /// <summary>
        /// Initializes a new instance of the BusinessCase class.
        /// </summary>
        public BusinessCase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the BusinessCase class.
        /// </summary>
        public BusinessCase(string businessProcess, string valueType, string currency, string content, long? applicationId = default(long?), double? expectedRoi = default(double?), string documentLink = default(string), double? eva = default(double?), double? npv = default(double?), System.DateTime? createdOn = default(System.DateTime?), System.DateTime? lastModified = default(System.DateTime?), Application application = default(Application))
        {
            // Values are assigned in property order, not parameter order. Positional callers must
            // still pass businessProcess, valueType, currency and content first, and null is
            // stored for them without complaint.
            ApplicationId = applicationId;
            BusinessProcess = businessProcess;
            ExpectedRoi = expectedRoi;
            DocumentLink = documentLink;
            ValueType = valueType;
            Currency = currency;
            Eva = eva;
            Npv = npv;
            Content = content;
            CreatedOn = createdOn;
            LastModified = lastModified;
            Application = application;
        }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "BusinessProcess")]
        public string BusinessProcess { get; set; }

        /// <summary>
        /// ExpectedRoi, Eva and Npv have no range rule, so negative, zero or null values all pass
        /// Validate.
        /// </summary>
        [JsonProperty(PropertyName = "ExpectedRoi")]
        public double? ExpectedRoi { get; set; }

        [JsonProperty(PropertyName = "DocumentLink")]
        public string DocumentLink { get; set; }

        [JsonProperty(PropertyName = "ValueType")]
        public string ValueType { get; set; }

        [JsonProperty(PropertyName = "Currency")]
        public string Currency { get; set; }

        [JsonProperty(PropertyName = "Eva")]
        public double? Eva { get; set; }

        [JsonProperty(PropertyName = "Npv")]
        public double? Npv { get; set; }

        /// <summary>
        /// Content is required but has no length limit here, unlike the other three required
        /// strings.
        /// </summary>
        [JsonProperty(PropertyName = "Content")]
        public string Content { get; set; }

        /// <summary>
        /// CreatedOn and LastModified are stored as given, with no ordering rule between them.
        /// </summary>
        [JsonProperty(PropertyName = "CreatedOn")]
        public System.DateTime? CreatedOn { get; set; }

        [JsonProperty(PropertyName = "LastModified")]
        public System.DateTime? LastModified { get; set; }

        [JsonProperty(PropertyName = "Application")]
        public Application Application { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // All four null checks run before any length check. For example, a null Currency
            // together with a 2000-character BusinessProcess throws CannotBeNull for Currency, not
            // MaxLength.
            if (BusinessProcess == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "BusinessProcess");
            }
            if (ValueType == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ValueType");
            }
            if (Currency == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Currency");
            }
            if (Content == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Content");
            }
            if (BusinessProcess != null)
            {
                // The limit is 1024. A 1024-character process passes; 1025 throws MaxLength
                // carrying the limit 1024.
                if (BusinessProcess.Length > 1024)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "BusinessProcess", 1024);
                }
                if (BusinessProcess.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "BusinessProcess", 0);
                }
            }
            // DocumentLink is optional: null skips the check, and a non-null link has the same
            // 1024-character cap.
            if (DocumentLink != null)
            {
                if (DocumentLink.Length > 1024)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "DocumentLink", 1024);
                }
                if (DocumentLink.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "DocumentLink", 0);
                }
            }
            if (ValueType != null)
            {
                // ValueType is capped at 512 characters and Currency at 50. Each exception reports
                // that field's own limit.
                if (ValueType.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "ValueType", 512);
                }
                if (ValueType.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "ValueType", 0);
                }
            }
            if (Currency != null)
            {
                if (Currency.Length > 50)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Currency", 50);
                }
                if (Currency.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Currency", 0);
                }
            }
            // This runs last, only after every field rule on this case has passed.
            if (Application != null)
            {
                Application.Validate();
            }
        }
    }
}
