using System.CodeDom.Compiler;

namespace BovadaHandConverter
{
	[GeneratedCode("wsdl", "4.6.81.0")]
	public delegate void GetExpiryDateCompletedEventHandler(object sender, GetExpiryDateCompletedEventArgs e);
}
