/*
 * Looks up localized strings by name from resource sets embedded in this class's assembly. The
 * resource managers are built on the first lookup and cached in a static array that all instances
 * share.
 */
#region Using directives

using System.Collections.Generic;
using System.Reflection;
using System.Resources;

#endregion // Using directives

namespace Infragistics.Controls.Barcodes
{
	internal class SR
	{
		#region Fields

		private static ResourceManager[] resources;

		#endregion // Fields

		#region Construction

		public SR()
		{
		}

		#endregion // Construction

		#region Methods

		/// <summary>
		/// Returns the first string found for the given resource name, or null.
		/// </summary>
		internal string GetString(string resourceName)
		{
			// The array is built only once, and later calls reuse it.
			if (resources == null)
			{
				string[] baseNames = "Infragistics.Win.DataVisualization.WindowsForms.Strings;Infragistics.Win.DataVisualization.strings.DesignTime.g".Split(new char[] { ';' });
				Assembly assembly = typeof(SR).Assembly;
				List<ResourceManager> managers = new List<ResourceManager>();
				foreach (string baseName in baseNames)
				{
					// Empty segments from the split, such as one left by a trailing separator, are
					// skipped.
					if (!string.IsNullOrEmpty(baseName))
						managers.Add(new ResourceManager(baseName, assembly));
				}
				resources = managers.ToArray();
			}

			// Managers are tried in split order, so when both sets define the name the earlier one
			// wins; null is returned if neither does.
			foreach (ResourceManager manager in resources)
			{
				string value = manager.GetString(resourceName);
				if (value != null)
					return value;
			}
			return null;
		}

		#endregion // Methods
	}
}
