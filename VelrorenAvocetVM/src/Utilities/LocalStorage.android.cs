/*
 * Implements IStorageUtils over ordinary files in an Avocet folder under the application-data
 * directory, with every path taken relative to that folder. Files are streamed to and from
 * callbacks that the caller supplies. String values are held in an in-memory dictionary that is
 * loaded lazily from StringData.txt on first use. After each SaveString the whole dictionary is
 * written back as indented JSON, so every string save rewrites all stored strings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velroren.AvocetVM.Utilities
{
  public class LocalStorage : IStorageUtils
  {
    readonly string storageDirectory = System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "Avocet");
    /// <summary>
    /// Null until EnsureMemoryStringDictionaryIsLoaded runs; LoadString and SaveString both call it
    /// before reading or writing the dictionary.
    /// </summary>
    Dictionary<string, string> memoryStringDictionary;

    public LocalStorage()
    {
    }

    private string GetFullPath(string path)
    {
      return Path.Combine(storageDirectory, path);
    }

    public bool FileExists(string path)
    {
      return File.Exists(GetFullPath(path));
    }

    public void DeleteFile(string path)
    {
      string fullPath = GetFullPath(path);
      if (File.Exists(fullPath))
        new FileInfo(fullPath).Delete();
    }

    public long FileSize(string path)
    {
      FileInfo f = new FileInfo(GetFullPath(path));
      if (!f.Exists)
        return -1;
      else
        return f.Length;
    }
    
    public void LoadFile(string path, Action<Stream> onLoad)
    {
      string fullPath = GetFullPath(path);
      if (!File.Exists(fullPath))
        return;
      using (FileStream stream = File.OpenRead(fullPath))
        onLoad(stream);
    }
    
    public void SaveFile(string path, Action<Stream> onSave)
    {
      // Only SaveFile creates the storage folder, since GetFullPath("") is the folder itself;
      // reads against a missing folder simply find no file.
      if (!Directory.Exists(GetFullPath("")))
        Directory.CreateDirectory(GetFullPath(""));
      string fullPath = GetFullPath(path);
      // The old file is deleted first because File.OpenWrite opens without truncating, so a
      // shorter write would otherwise leave stale bytes at the end.
      if (File.Exists(fullPath))
        File.Delete(fullPath);  
      using(FileStream stream = File.OpenWrite (fullPath))
        onSave(stream);
    }
    public string LoadString(string path)
    {
      EnsureMemoryStringDictionaryIsLoaded();
      // A key that was never saved gives an empty string, not null or an exception.
      if (!memoryStringDictionary.ContainsKey(path))
        return string.Empty;
      else
        return memoryStringDictionary[path];
    }

    public void SaveString(string path, string value)
    {
      EnsureMemoryStringDictionaryIsLoaded();
      memoryStringDictionary[path] = value;
      // Writes the entire dictionary, not just the changed entry, through SaveFile into the same
      // folder as every other file.
      SaveFile("StringData.txt", SaveMemoryStringDictionary);
    }

    public void EnsureMemoryStringDictionaryIsLoaded()
    {
      // The lock makes the null check and the load one step per instance, so concurrent first
      // calls load the file once.
      lock (this)
      {
        if (memoryStringDictionary == null)
        {
          if (FileExists("StringData.txt"))
          {
						try
						{
							// The return skips the fallback assignment below. A file that holds
							// JSON null, or nothing, falls through to it instead.
							LoadFile("StringData.txt", LoadMemoryStringDictionary);
							if (memoryStringDictionary != null)
								return;
						}
						catch( Exception )
						{
						}
          }
					// Also reached after a load exception, and then the next SaveString replaces
					// the file with only the entries saved since.
					memoryStringDictionary = new Dictionary<string, string>();
        }
      }
    }

    /// <summary>
    /// Passed to LoadFile as its callback; it assigns the field directly, and the result can be
    /// null.
    /// </summary>
    public void LoadMemoryStringDictionary(Stream stream)
    {
      JsonSerializer serializer = new JsonSerializer();
      using (StreamReader reader = new StreamReader(stream))
        memoryStringDictionary = serializer.Deserialize(reader, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
    }

    public void SaveMemoryStringDictionary(Stream stream)
    {
      JsonSerializer serializer = new JsonSerializer();
      serializer.Formatting = Formatting.Indented;
      using (StreamWriter writer = new StreamWriter(stream))
        serializer.Serialize(writer, memoryStringDictionary);
    }

  }
}
