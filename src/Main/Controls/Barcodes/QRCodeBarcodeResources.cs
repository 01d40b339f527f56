using System.Collections.Generic;
using Infragistics;
namespace Infragistics.Controls.Barcodes
{
	partial class QRCodeBarcodeResources
	{
		static  Dictionary<string, string[]> resourceClasses = new Dictionary<string, string[]>(); 
		static char PADCHAR = ' ';
		static string ALPHA = "ABCDEFGHIJKLMNOPQRSTUVWXYZ&quot;$%*+-./:";
	}
}
