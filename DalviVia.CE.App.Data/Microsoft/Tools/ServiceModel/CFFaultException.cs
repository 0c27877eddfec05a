/*
 * A communication exception that carries one fault message string, set at construction and exposed
 * read-only.
 */
using System.ServiceModel;

namespace Microsoft.Tools.ServiceModel
{
	public class CFFaultException : CommunicationException
	{
		private string _faultMessage;

		public CFFaultException(string faultMessage)
		{
			_faultMessage = faultMessage;
		}

		public string FaultMessage
		{
			get
			{
				return _faultMessage;
			}
		}
	}
}
