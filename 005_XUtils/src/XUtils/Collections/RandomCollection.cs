using System;
using System.Collections.Generic;

namespace XUtils.Collections
{
  /// <summary>
  /// Nahodny vyber ze seznamu bez opakovani: kazda polozka Source prijde jednou za kolo.
  /// S autoReload zacne po vycerpani dalsi kolo samo, jinak Next vrati default(T) az do Reload().
  /// </summary>
  public class RandomCollection<T>
  {
    static readonly Random random = new Random();

    readonly bool autoReload;
    List<T> source;
    List<T> remaining;   // null ... kolo jeste nezacalo (naplni se pri prvnim Next)

    public RandomCollection(bool autoReload)
    {
      this.autoReload = autoReload;
    }

    /// <summary>
    /// Zdrojovy seznam (ten sam objekt, lze do nej pridavat); nastaveni zacina nove kolo
    /// </summary>
    public List<T> Source
    {
      get { return source; }
      set { source = value; remaining = null; }
    }

    /// <summary>
    /// true ... je z ceho vybirat
    /// </summary>
    public bool IsReady
    {
      get { return source != null && source.Count > 0; }
    }

    /// <summary>
    /// true ... v tomto kole zbyva polozka
    /// </summary>
    public bool HasNext
    {
      get { return remaining == null ? IsReady : remaining.Count > 0; }
    }

    public void Reload()
    {
      remaining = source == null ? new List<T>() : new List<T>(source);
    }

    public void Clear()
    {
      Source = null;
    }

    public void AddToSourceList(T item)
    {
      if (source == null) { Source = new List<T>(); }
      source.Add(item);
      if (remaining != null) { remaining.Add(item); }
    }

    public T Next()
    {
      if (remaining == null || (remaining.Count == 0 && autoReload)) { Reload(); }
      if (remaining.Count == 0) { return default(T); }
      int index;
      lock (random) { index = random.Next(remaining.Count); }
      T item = remaining[index];
      remaining.RemoveAt(index);
      return item;
    }
  }
}
