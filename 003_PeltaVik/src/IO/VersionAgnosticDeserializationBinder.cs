/*
 * Resolves serialized type names while ignoring version details of PeltaVik types. The assembly
 * name is cut at its first comma, and a PeltaVik generic argument loses its Version, Culture and
 * key fields. The rewritten name goes to Type.GetType, and each successful lookup is cached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace PeltaVik.IO
{
  /// <summary>
  /// Version agnostic type binding.
  /// Provides a means of deserializing a type from a future version of this
  /// application within the current application version.
  /// </summary>
  public sealed class VersionAgnosticDeserializationBinder : SerializationBinder
  {
      private readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
      /// <summary>
      /// Splits a generic name into the text before [[, the argument's type and assembly up to ,
      /// Version=, and any text between the next ] and the last ].
      /// </summary>
      private static readonly Regex regEx = new Regex(@"(?<maintype>.+?)\[\[(?<childtype>.+?,.+?), Version=[^\]]*\](?<rest>.*)\]", RegexOptions.IgnoreCase);

      public override Type BindToType(string assemblyName, string typeName)
      {
          Type typeToDeserialize = null;

          // The cache key joins both inputs, so the same type name from different assemblies stays
          // distinct.
          var serializedName = assemblyName + "++" + typeName;

          // -- check if already bound
          if (!types.TryGetValue(serializedName, out typeToDeserialize))
          {
              {
                  var stAssem = assemblyName;
                  if (stAssem.StartsWith("PeltaVik"))
                  {
                      var stSubTypeComma = stAssem.IndexOf(',');
                      if (-1 != stSubTypeComma)
                      {
                          stAssem = stAssem.Substring(0, stSubTypeComma);
                      }
                  }

                  var stType = typeName;
                  try
                  {
                      var m = regEx.Match(stType);
                      if (null != m && m.Success)
                      {
                          string childname = m.Groups["childtype"].ToString();
                          if (childname.StartsWith("PeltaVik"))
                          {
                              string maintype = m.Groups["maintype"].ToString();
                              // Example: List`1[[PeltaVik.X, PeltaVik, Version=…, Culture=neutral,
                              // PublicKeyToken=null]] becomes List`1[[PeltaVik.X, PeltaVik]].
                              stType = maintype + "[[" + childname + "]" + m.Groups["rest"].ToString() + "]";
                          }
                      }
                  }
                  catch (Exception)
                  {
                  }

                  typeToDeserialize =
                      Type.GetType(string.Format("{0}, {1}", stType, stAssem));

                  // A failed lookup is not cached, so it is tried again on the next call and null
                  // is returned.
                  if (null != typeToDeserialize)
                  {
                      types.Add(serializedName, typeToDeserialize);
                  }
              }
          }

          return typeToDeserialize;
      }
  }
}
