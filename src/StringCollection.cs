/*
 * Wraps CollectionBase as a list of strings. Remove does nothing for an index outside 0 to
 * Count-1, while Item casts the stored entry back to string.
 */
using System;
using System.Collections;

namespace luaParser
{
      public class StringCollection : CollectionBase
      {
          public void Add(string val)
          {
              List.Add(val);
          }
          public void Remove(int index)
          {
              if (index > Count - 1 || index < 0)
              {}
              else
              {
                  List.RemoveAt(index);
              }
          }
          public string Item(int Index)
          {
              return (string)List[Index];
          }
      }
}
