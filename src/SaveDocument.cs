using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

// A save file: a tree of SaveValues under Root, stored as JSON text. The version is kept inside
// the root (key VERSION_KEY), so a root packed into another document keeps its version.
public class SaveDocument
{
    private const string VERSION_KEY = "__version";

    private readonly SaveObject _root;

    public SaveDocument() : this(new SaveObject())
    {
    }

    public SaveDocument(SaveObject root)
    {
        _root = root ?? new SaveObject();
    }

    public SaveObject Root => _root;

    // 0 when the document never had a version set.
    public int Version
    {
        get
        {
            return (int)_root[VERSION_KEY];
        }
        set
        {
            _root[VERSION_KEY] = value;
        }
    }

    public static bool ExistsSavefile(string path)
    {
        return File.Exists(path);
    }

    // Writes a temporary file next to the target, then moves it over the target, so a failed
    // write leaves the old file whole. Returns false when the file cannot be written.
    public bool Save(string path)
    {
        string tempPath = path + ".tmp";
        try
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(tempPath, ToRawBytes());
            File.Move(tempPath, path, true);
            return true;
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
        {
            Debug.LogWarning("Could not write save file " + path + ": " + e.Message);
            return false;
        }
    }

    // Null when the file is missing or cannot be read as a save document.
    public static SaveDocument Load(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        try
        {
            return FromRawBytes(File.ReadAllBytes(path));
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            Debug.LogWarning("Could not read save file " + path + ": " + e.Message);
            return null;
        }
    }

    public byte[] ToRawBytes()
    {
        JsonWriter writer = new JsonWriter();
        Write(writer, _root);
        return Encoding.UTF8.GetBytes(writer.ToString());
    }

    // Null when the bytes are not a JSON object.
    public static SaveDocument FromRawBytes(byte[] bytes)
    {
        try
        {
            JsonReader reader = new JsonReader(Encoding.UTF8.GetString(bytes));
            if (!reader.Read() || reader.Token != JsonToken.ObjectStart)
            {
                return null;
            }
            return new SaveDocument((SaveObject)ReadValue(reader));
        }
        catch (Exception e)
        {
            Debug.LogWarning("Save data is not readable: " + e.Message);
            return null;
        }
    }

    private static void Write(JsonWriter writer, SaveValue value)
    {
        if (value is SaveObject saveObject)
        {
            writer.WriteObjectStart();
            foreach (KeyValuePair<string, SaveValue> pair in saveObject)
            {
                writer.WritePropertyName(pair.Key);
                Write(writer, pair.Value);
            }
            writer.WriteObjectEnd();
        }
        else if (value is SaveArray saveArray)
        {
            writer.WriteArrayStart();
            foreach (SaveValue item in saveArray)
            {
                Write(writer, item);
            }
            writer.WriteArrayEnd();
        }
        else if (value is SaveString saveString)
        {
            writer.Write(saveString.Value);
        }
        else if (value is SaveNumber saveNumber)
        {
            if (saveNumber.IsInteger)
            {
                writer.Write(saveNumber.ToLong());
            }
            else
            {
                writer.Write(saveNumber.ToDouble());
            }
        }
        else
        {
            writer.Write((string)null);
        }
    }

    // Reads the value whose first token the reader is on. JSON true/false load as 1/0.
    private static SaveValue ReadValue(JsonReader reader)
    {
        switch (reader.Token)
        {
            case JsonToken.ObjectStart:
                SaveObject saveObject = new SaveObject();
                while (reader.Read() && reader.Token == JsonToken.PropertyName)
                {
                    string key = (string)reader.Value;
                    reader.Read();
                    saveObject[key] = ReadValue(reader);
                }
                return saveObject;
            case JsonToken.ArrayStart:
                SaveArray saveArray = new SaveArray();
                while (reader.Read() && reader.Token != JsonToken.ArrayEnd)
                {
                    saveArray.Add(ReadValue(reader));
                }
                return saveArray;
            case JsonToken.String:
                return new SaveString((string)reader.Value);
            case JsonToken.Int:
                return new SaveNumber((int)reader.Value);
            case JsonToken.Long:
                return new SaveNumber((long)reader.Value);
            case JsonToken.Double:
                return new SaveNumber((double)reader.Value);
            case JsonToken.Boolean:
                return (bool)reader.Value;
            case JsonToken.Null:
                return null;
            default:
                throw new JsonException("Unexpected token " + reader.Token);
        }
    }
}
