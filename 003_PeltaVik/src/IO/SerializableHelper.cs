using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PeltaVik.IO
{
  /// <summary>
  /// Summary description for SerializableHelper.
  /// </summary>
  public class SerializableHelper
  {
    #region methods (2) 

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <returns>bool from info</returns>
    public static bool GetBoolean(SerializationInfo info, string valueName1)
    {
      // Throws SerializationException when the name is missing.
      return (info.GetBoolean(valueName1));
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <param name="valueName2">old value name</param>
    /// <returns>bool from info</returns>
    public static bool GetBoolean(SerializationInfo info, string valueName1, string valueName2)
    {
      // Tries the newest name first. Any exception on it, including a missing name or a failed
      // conversion, moves on to the old name. If the old name also fails, its exception reaches
      // the caller.
      var value = false;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetBoolean(valueName1);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        // -- attempt to obtain value under old version name
        value = info.GetBoolean(valueName2);
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">newest value name</param>
    /// <param name="valueName2">old value name</param>
    /// <param name="valueName3">oldest value name</param>
    /// <returns>bool from info</returns>
    public static bool GetBoolean(SerializationInfo info, string valueName1, string valueName2, string valueName3)
    {
      // Names are tried in the order newest, old, oldest. Only the last lookup is left unguarded,
      // so a value missing under all three throws the exception from valueName3.
      var value = false;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetBoolean(valueName1);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        // The flag is cleared so that the second attempt decides alone whether the third name is
        // tried.
        firstThrewException = false;

        // -- attempt to obtain value under old version name
        try
        {
          value = info.GetBoolean(valueName2);
        }
        catch (Exception) { firstThrewException = true; }

        if (firstThrewException)
        {
          // -- attempt to obtain value under oldest version name
          value = info.GetBoolean(valueName3);
        }
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <returns>int from info</returns>
    public static int GetInt32(SerializationInfo info, string valueName1)
    {
      return (info.GetInt32(valueName1));
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <param name="valueName2">old value name</param>
    /// <returns>int from info</returns>
    public static int GetInt32(SerializationInfo info, string valueName1, string valueName2)
    {
      // Same fallback as the bool version. The initial 0 is never returned, because a failed
      // fallback throws.
      var value = 0;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetInt32(valueName1);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        // -- attempt to obtain value under old version name
        value = info.GetInt32(valueName2);
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">newest value name</param>
    /// <param name="valueName2">old value name</param>
    /// <param name="valueName3">oldest value name</param>
    /// <returns>int from info</returns>
    public static int GetInt32(SerializationInfo info, string valueName1, string valueName2, string valueName3)
    {
      // Fallback across three names for Int32. If none is present, the exception from the oldest
      // name propagates.
      var value = 0;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetInt32(valueName1);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        firstThrewException = false;

        // -- attempt to obtain value under old version name
        try
        {
          value = info.GetInt32(valueName2);
        }
        catch (Exception) { firstThrewException = true; }

        if (firstThrewException)
        {
          // -- attempt to obtain value under oldest version name
          value = info.GetInt32(valueName3);
        }
      }

      return (value);
    }

    /// <summary>
    /// Gets the values for the specified SerializationInfo.
    /// Values must be of TYPE
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <returns>List from info, or null when the value name does not exist under any given value name.</returns>
    public static List<T> GetList<T>(SerializationInfo info, string valueName1)
    {
        // Returns null when the stored value is not a List<T>, because "as" yields null. Only
        // InvalidCastException is swallowed, so a missing name still throws.
        List<T> list = null;
      try
      {
        list = info.GetValue(valueName1, typeof(List<T>)) as List<T>;
      }
      catch (InvalidCastException) {}

      return (list);
    }

    /// <summary>
    /// Gets the values for the specified SerializationInfo.
    /// Values must be of TYPE
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <param name="valueName2">old value name</param>
    /// <returns>List from info, or null when the value name does not exist under any given value name.</returns>
    public static List<T> GetList<T>(SerializationInfo info, string valueName1, string valueName2)
    {
      // Any failure on the new name moves on to the old one. An InvalidCastException on the old
      // name yields null, while other exceptions from it propagate.
      List<T> list = null;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        list = info.GetValue(valueName1, typeof(List<T>)) as List<T>;
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        // -- attempt to obtain value under old version name
        try
        {
          list = info.GetValue(valueName2, typeof(List<T>)) as List<T>;
        }
        catch (InvalidCastException) { }
      }

      return (list);
    }

    /// <summary>
    /// Gets the values for the specified SerializationInfo.
    /// Values must be of TYPE
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">newest value name</param>
    /// <param name="valueName2">old value name</param>
    /// <param name="valueName3">oldest value name</param>
    /// <returns>List from info, or null when the value name does not exist under any given value name.</returns>
    public static List<T> GetList<T>(SerializationInfo info, string valueName1, string valueName2, string valueName3)
    {
      // Three-step fallback. Only the last lookup catches just InvalidCastException, so a name
      // missing everywhere ends in a SerializationException from valueName3.
      List<T> list = null;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        list = info.GetValue(valueName1, typeof(List<T>)) as List<T>;
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        firstThrewException = false;

        // -- attempt to obtain value under old version name
        try
        {
          list = info.GetValue(valueName2, typeof(List<T>)) as List<T>;
        }
        catch (Exception) { firstThrewException = true; }

        if (firstThrewException)
        {
          // -- attempt to obtain value under oldest version name
          try
          {
            list = info.GetValue(valueName3, typeof(List<T>)) as List<T>;
          }
          catch (InvalidCastException) { }
        }
      }

      return (list);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <returns>string from info</returns>
    public static string GetString(SerializationInfo info, string valueName1)
    {
      return (info.GetString(valueName1));
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <param name="valueName2">old value name</param>
    /// <returns>string from info</returns>
    public static string GetString(SerializationInfo info, string valueName1, string valueName2)
    {
      // Same fallback pattern for strings. A stored null string is returned as null, not as
      // string.Empty.
      var value = string.Empty;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetString(valueName1);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        // -- attempt to obtain value under old version name
        value = info.GetString(valueName2);
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">newest value name</param>
    /// <param name="valueName2">old value name</param>
    /// <param name="valueName3">oldest value name</param>
    /// <returns>string from info</returns>
    public static string GetString(SerializationInfo info, string valueName1, string valueName2, string valueName3)
    {
      // The string.Empty initial value is always overwritten or bypassed by an exception, so it is
      // never returned as a "missing" marker.
      var value = string.Empty;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetString(valueName1);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        firstThrewException = false;

        // -- attempt to obtain value under old version name
        try
        {
          value = info.GetString(valueName2);
        }
        catch (Exception) { firstThrewException = true; }

        if (firstThrewException)
        {
          // -- attempt to obtain value under oldest version name
          value = info.GetString(valueName3);
        }
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="type">Type of value</param>
    /// <param name="valueName1">new value name</param>
    /// <returns>object from info</returns>
    public static object GetValue(SerializationInfo info, Type type, string valueName1)
    {
      return (info.GetValue(valueName1, type));
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="type">Type of value</param>
    /// <param name="valueName1">new value name</param>
    /// <param name="valueName2">old value name</param>
    /// <returns>object from info</returns>
    public static object GetValue(SerializationInfo info, Type type, string valueName1, string valueName2)
    {
      // Any exception from the first lookup triggers the old-name fallback, including a type
      // conversion failure, not only a missing name.
      object value = null;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetValue(valueName1, type);
      }
      catch (Exception) { firstThrewException = true ; }

      if (firstThrewException)
      {
        // -- attempt to obtain value under old version name
        value = info.GetValue(valueName2, type);
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="type">Type of value</param>
    /// <param name="valueName1">newest value name</param>
    /// <param name="valueName2">old value name</param>
    /// <param name="valueName3">oldest value name</param>
    /// <returns>object from info</returns>
    public static object GetValue(SerializationInfo info, Type type, string valueName1, string valueName2, string valueName3)
    {
      // Object lookup over three names in order. Only the final lookup is unguarded.
      object value = null;
      var firstThrewException = false;

      // -- attempt to obtain value of new version name
      try
      {
        value = info.GetValue(valueName1, type);
      }
      catch (Exception) { firstThrewException = true; }

      if (firstThrewException)
      {
        firstThrewException = false;

        // -- attempt to obtain value under old version name
        try
        {
          value = info.GetValue(valueName2, type);
        }
        catch (Exception) { firstThrewException = true; }

        if (firstThrewException)
        {
          // -- attempt to obtain value under oldest version name
          value = info.GetValue(valueName3, type);
        }
      }

      return (value);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <returns>object from info</returns>
    public static T GetValue<T>(SerializationInfo info, string valueName1)
    {
      object value = GetValue(info, typeof (T), valueName1);
      // A stored null or an incompatible object gives default(T) instead of throwing. A missing
      // name still throws from the lookup.
      return (value is T) ? ((T) value) : default(T) ;
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">new value name</param>
    /// <param name="valueName2">old value name</param>
    /// <returns>object from info</returns>
    public static T GetValue<T>(SerializationInfo info, string valueName1, string valueName2)
    {
      object value = GetValue(info, typeof(T), valueName1, valueName2);
      // The is-test also maps a null from the fallback lookup to default(T), for example 0 for
      // int.
      return (value is T) ? ((T)value) : default(T);
    }

    /// <summary>
    /// Gets the value for the specified Serialization Field name.
    /// </summary>
    /// <param name="info">SerializationInfo to use</param>
    /// <param name="valueName1">newest value name</param>
    /// <param name="valueName2">old value name</param>
    /// <param name="valueName3">oldest value name</param>
    /// <returns>object from info</returns>
    public static T GetValue<T>(SerializationInfo info, string valueName1, string valueName2, string valueName3)
    {
      // Typed wrapper over the three-name lookup, with the same default(T) rule for null or
      // mismatched values.
      object value = GetValue(info, typeof(T), valueName1, valueName2, valueName3);
      return (value is T) ? ((T)value) : default(T);
    }

    #endregion methods 
  }
}
