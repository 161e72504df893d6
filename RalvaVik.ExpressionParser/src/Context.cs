/*
 * Stores typed variable values in a two-level map, keyed first by category and then by name.
 * Callers pass one string such as "user.age" or "{user.age}". SanitizeAndGetVariable splits that
 * string into the two keys before Set, Get or Type use the map.
 */
using System;
using System.Collections.Generic;
using RalvaVik.ExpressionParser.Enums;

namespace RalvaVik.ExpressionParser
{
    public class Context
    {
        /// <summary>
        /// The outer key is the text before the first dot and the inner key is the rest. SetEntry
        /// creates a category's dictionary the first time a value is written into it.
        /// </summary>
        private Dictionary<string, Dictionary<string, Entry>> _context;
        
        public Context()
        {
            _context = new Dictionary<string, Dictionary<string, Entry>>();
        }
        /// <summary>
        /// The copy gets new dictionaries, so adding or replacing entries in it leaves this
        /// instance unchanged. Entry is a struct and is copied by value, but the object in its
        /// value field is the same reference in both contexts.
        /// </summary>
        public Context Copy()
        {
            var context = new Context();
            var dictCopy = context._context;
            foreach (var dict in _context)
            {
                var newDict = new Dictionary<string, Entry>();
                dictCopy.Add(dict.Key, newDict);
                foreach (var innerDict in dict.Value)
                {
                    newDict.Add(innerDict.Key, innerDict.Value);
                }
            }
            return context;
        }

        public void Set(string variable, object value, Types  returnType)
        {
            string[] keys = SanitizeAndGetVariable(variable);

            SetEntry(keys[0], keys[1], new Entry { value = value, returnType = returnType });
        }

        /// <summary>
        /// Adds the entry, or overwrites one with the same category and name, after creating the
        /// category dictionary if it is absent. Contains(category, name) must only run once the
        /// category exists.
        /// </summary>
        private void SetEntry(string category, string name, Entry entry)
        {
            if (!Contains(category))
            {
                _context.Add(category, new Dictionary<string, Entry>());
                if (!Contains(category, name))
                    _context[category].Add(name, entry);
                else
                    _context[category][name] = entry;
            }
            else
            {
                if (!Contains(category, name))
                    _context[category].Add(name, entry);
                else
                    _context[category][name] = entry;
            }
        }

        /// <summary>
        /// A missing category or name returns null instead of throwing.
        /// </summary>
        public Object Get(string variable)
        {
            string[] keys = SanitizeAndGetVariable(variable);
            try
            {
                return _context[keys[0]][keys[1]].value;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike Get, a missing category or name throws KeyNotFoundException here.
        /// </summary>
        public Types Type(string variable)
        {
            string[] keys = SanitizeAndGetVariable(variable);
            return _context[keys[0]][keys[1]].returnType;
        }

        private bool Contains(string category)
        {
            return _context.ContainsKey(category);
        }

        private bool Contains(string category, string name)
        {
            return _context[category].ContainsKey(name);
        }

        /// <summary>
        /// Splits at the first dot, so "a.b.c" gives category "a" and name "b.c". Without a dot,
        /// IndexOf returns -1 and Remove throws.
        /// </summary>
        private string[] GetContextBoundValueKeys(string value) => new string[2] { value.Remove(value.IndexOf('.')), value.Remove(0, value.IndexOf('.') + 1) };
        
        private string[] SanitizeAndGetVariable(string variable)
        {
            // A leading brace drops the first and last characters, so "{a.b}" becomes "a.b". The
            // closing character is not checked.
            if (variable.StartsWith("{"))
                return GetContextBoundValueKeys(variable.Substring(1, variable.Length - 2));
            else
                return GetContextBoundValueKeys(variable);
        }
        struct Entry
        {
            public object value;
            public Types returnType;
        }
    }
}
