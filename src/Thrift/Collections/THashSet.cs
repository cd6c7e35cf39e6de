/*
 * Compares and hashes any enumerables element by element, recursing into nested enumerables, and
 * wraps a private HashSet so that every collection call is forwarded to it. Equals and GetHashCode
 * follow enumeration order, so two sets holding the same items can compare unequal or hash
 * differently if their internal order differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Thrift.Collections
{
  public class TCollections
  {

    /// <summary>
    /// Walks both sequences in lockstep. Strings are IEnumerable, so they are compared character by
    /// character through the recursive branch.
    /// </summary>
    static public bool Equals(IEnumerable first, IEnumerable second)
    {
      if (first == null && second == null) return true;
      if (first == null || second == null) return false;

      IEnumerator firstEnum = first.GetEnumerator();
      IEnumerator secondEnum = second.GetEnumerator();
      bool firstOk = firstEnum.MoveNext();
      bool secondOk = secondEnum.MoveNext();

      while (firstOk && secondOk)
      {
        IEnumerable firstNestedEnumerable = firstEnum.Current as IEnumerable;
        IEnumerable secondNestedEnumerable = secondEnum.Current as IEnumerable;

        if (firstNestedEnumerable != null && secondNestedEnumerable != null)
        {
          if (!TCollections.Equals(firstNestedEnumerable, secondNestedEnumerable))
          {
            return false;
          }
        }
        else
        {
          // Reached when at most one side is enumerable; if exactly one is, the element shapes
          // differ.
          if (firstNestedEnumerable != null ^ secondNestedEnumerable != null)
          {
            return false;
          }

          if (!object.Equals(firstEnum.Current, secondEnum.Current))
          {
            return false;
          }
        }

        firstOk = firstEnum.MoveNext();
        secondOk = secondEnum.MoveNext();
      }

      // True only if both ran out together, e.g. [1,2] against [1,2,3] ends with false versus true
      // and returns false.
      return firstOk == secondOk;
    }

    static public int GetHashCode(IEnumerable enumerable)
    {
      if (enumerable == null) return 0;

      int hashcode = 0;
      foreach (var element in enumerable)
      {
        IEnumerable nestedEnumerable = element as IEnumerable;
        int nestedHashcode = nestedEnumerable == null
                             ? element.GetHashCode()
                             : GetHashCode(nestedEnumerable);
        // Order-sensitive mix: [1,2] gives (1*397)^2 = 399, while [2,1] gives 794^1 = 795;
        // overflow wraps in the default unchecked context.
        hashcode = (hashcode * 397) ^ nestedHashcode;
      }

      return hashcode;
    }

  }

  [Serializable]
  public class THashSet<T> : IEnumerable, IEnumerable<T>, ICollection<T>
  {
    private HashSet<T> set = new HashSet<T>();

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      return set.GetEnumerator();
    }

    public int Count
    {
      get
      {
        return set.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public void Add(T item)
    {
      set.Add(item);
    }

    public void Clear()
    {
      set.Clear();
    }

    public bool Contains(T item)
    {
      return set.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      set.CopyTo(array, arrayIndex);
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
      return set.GetEnumerator() as System.Collections.IEnumerator;
    }

    public bool Remove(T item)
    {
      return set.Remove(item);
    }
  }
}
