/*
 * Turns a null container value into display text that explains why it is empty, choosing the text
 * from the edited property and the pack's stored reference path. Any non-null value goes to the
 * base converter. Any exception is logged and then rethrown.
 */
using log4net;

using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using PeltaVik.ComponentModel;
using PeltaVik.Diagnostics;

namespace PeltaVik.Packages.ComponentModel
{
	public class PackBaseContainerConverter : ObjectBaseConverter
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (null == destinationType)
				throw new ArgumentNullException("destinationType");

			try
			{
				if (null == value)
				{
					if (null == context)
						return ("Unknown");
					if (null != context)
					{
						PackBase pack = context.Instance as PackBase;
						if (null != pack)
						{
							string propertyName = string.Empty;
							if (null != context.PropertyDescriptor)
								propertyName = context.PropertyDescriptor.Name;

							string referencePath = string.Empty;
							// The property name is matched case-insensitively. Any other property
							// leaves referencePath empty, so a Package shows Not Defined and other
							// packs fall through.
							if (0 == string.Compare(propertyName, "Container",
								StringComparison.OrdinalIgnoreCase))
							{
								referencePath = pack.ReferencePath;
							}
							else if (0 == string.Compare(propertyName, "SaveResultsContainer",
								StringComparison.OrdinalIgnoreCase))
							{
								referencePath = pack.SaveResultsReferencePath;
							}

							// A non-empty stored path paired with a null value gives Container
							// Missing. For example, ReferencePath is set but Container is null.
							if (!string.IsNullOrEmpty(referencePath))
							{
								return ("Container Missing");
							}
							else if (pack is Package)
							{
								return ("Not Defined");
							}
						}
					}
					// This is reached when the instance isn't a PackBase, or when it is a
					// non-Package pack with no stored path.
					return ("Use Parent's Container");
				}

				return (base.ConvertTo(context, culture, value, destinationType));
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
				throw;
			}
		}
	}
}
