using System.IO;
using System.Text;
namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// Summary description for Utf8StringWriter.
	/// </summary>
	public class Utf8StringWriter : StringWriter
	{
		// Report UTF8 as the encoding of the written text
		public override Encoding Encoding
		{
			// StringWriter reports UTF-16 by default, so XML written through it would declare
			// utf-16.
			get { return Encoding.UTF8; }
		}
	}
}
