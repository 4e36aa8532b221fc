// Stand-in for RotaryHeart's SerializableDictionary asset: a Dictionary that Unity's inspector
// could edit; here a plain Dictionary.
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    public class SerializableDictionaryBase<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
