// Stand-in for LitJson's JsonData: a parsed JSON value, an object (its members in order, read as an IDictionary
// through OrderedDictionaryEnumerator), an array, or a string, number or boolean.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace LitJson
{
    public class JsonData : IDictionary
    {
        readonly List<KeyValuePair<string, JsonData>> object_list;
        readonly List<JsonData> inst_array;
        readonly object inst_value;

        internal JsonData(List<KeyValuePair<string, JsonData>> members)
        {
            object_list = members;
        }

        internal JsonData(List<JsonData> items)
        {
            inst_array = items;
        }

        // A string, int, long, double or bool.
        internal JsonData(object value)
        {
            inst_value = value;
        }

        public bool IsObject
        {
            get { return object_list != null; }
        }

        public JsonData this[string prop_name]
        {
            get
            {
                foreach (KeyValuePair<string, JsonData> member in Members)
                {
                    if (member.Key == prop_name)
                    {
                        return member.Value;
                    }
                }
                throw new KeyNotFoundException(prop_name);
            }
        }

        List<KeyValuePair<string, JsonData>> Members
        {
            get
            {
                if (object_list == null)
                {
                    throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                }
                return object_list;
            }
        }

        // The primitive's text (numbers in the invariant culture), as LitJson gives it.
        public override string ToString()
        {
            if (object_list != null)
            {
                return "JsonData object";
            }
            if (inst_array != null)
            {
                return "JsonData array";
            }
            IFormattable number = inst_value as IFormattable;
            return number != null ? number.ToString(null, CultureInfo.InvariantCulture) : inst_value.ToString();
        }

        object IDictionary.this[object key]
        {
            get { return this[(string)key]; }
            // Assigning through IDictionary removes the key and appends it at the end, and the
            // value must already be JsonData (anything else fails the cast). LitJson keeps a
            // replaced member in place and wraps plain values.
            set
            {
                ((IDictionary)this).Remove(key);
                Members.Add(new KeyValuePair<string, JsonData>((string)key, (JsonData)value));
            }
        }

        ICollection IDictionary.Keys
        {
            get { return Members.ConvertAll(m => m.Key); }
        }

        ICollection IDictionary.Values
        {
            get { return Members.ConvertAll(m => m.Value); }
        }

        bool IDictionary.IsFixedSize
        {
            get { return false; }
        }

        bool IDictionary.IsReadOnly
        {
            get { return false; }
        }

        void IDictionary.Add(object key, object value)
        {
            Members.Add(new KeyValuePair<string, JsonData>((string)key, (JsonData)value));
        }

        void IDictionary.Clear()
        {
            Members.Clear();
        }

        bool IDictionary.Contains(object key)
        {
            return Members.Exists(m => m.Key == (string)key);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return new OrderedDictionaryEnumerator(Members.GetEnumerator());
        }

        void IDictionary.Remove(object key)
        {
            Members.RemoveAll(m => m.Key == (string)key);
        }

        int ICollection.Count
        {
            get { return inst_array != null ? inst_array.Count : Members.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (KeyValuePair<string, JsonData> member in Members)
            {
                array.SetValue(new DictionaryEntry(member.Key, member.Value), index++);
            }
        }

        /// <summary>
        /// An array instance throws here, because Members accepts only objects; LitJson enumerates
        /// an array's items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary)this).GetEnumerator();
        }
    }
}
