/*
 * Wraps the JsonFx reader and writer so that errors are written to the console and come back as
 * default(T), null or an empty string instead of exceptions; the string-and-Type Serialize
 * overload parses JSON.
 */
using JsonFx.Json;
using System;

public class XJsonHelper
{
  public static T Deserialize<T>(string value)
  {
    try
    {
      return JsonReader.Deserialize<T>(value);
    }
    catch (Exception ex)
    {
      Console.Out.Write(ex.Message);
    }
    return default (T);
  }

  public static object Serialize(string value, Type type)
  {
    try
    {
      return JsonReader.Deserialize(value, type);
    }
    catch (Exception ex)
    {
      Console.Out.Write(ex.Message);
    }
    return (object) null;
  }

  public static string Serialize(object obj)
  {
    try
    {
      return JsonWriter.Serialize(obj);
    }
    catch (Exception ex)
    {
      Console.Out.Write(ex.Message);
    }
    return string.Empty;
  }
}
