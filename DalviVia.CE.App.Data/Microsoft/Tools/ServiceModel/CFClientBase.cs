/*
 * Sends one request per call and returns its typed reply. Invoke builds a new channel factory from
 * the binding and the Parameters collection each time, opens a channel to the stored address,
 * writes the request through SerializerBodyWriter and deserialises the reply body into the
 * response type. Subclasses add entries such as protection requirements to Parameters, and
 * IsSecureMessageBinding and ApplyProtection help them build those.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.Tools.ServiceModel
{
	/// <summary>
	/// The base of the generated service clients: each call sends its request over the binding's
	/// request channel, the body serialised by XmlSerializer, and reads the reply the same way. A
	/// SOAP fault comes back as CFFaultException.
	/// </summary>
	public abstract class CFClientBase<TChannel> where TChannel : class
	{
		public class CFInvokeInfo
		{
			public string Action { get; set; }
			public bool RequestIsWrapped { get; set; }
			public string ReplyAction { get; set; }
			public bool ResponseIsWrapped { get; set; }
		}

		private readonly Binding _binding;
		private readonly EndpointAddress _remoteAddress;

		protected CFClientBase(Binding binding, EndpointAddress remoteAddress)
		{
			_binding = binding;
			_remoteAddress = remoteAddress;
			Parameters = new BindingParameterCollection();
		}

		protected BindingParameterCollection Parameters { get; private set; }

		protected TResponse Invoke<TRequest, TResponse>(CFInvokeInfo info, TRequest request)
		{
			// Built per call, so any parameters added after construction still take effect.
			var factory = _binding.BuildChannelFactory<IRequestChannel>(Parameters);
			factory.Open();
			try
			{
				var channel = factory.CreateChannel(_remoteAddress);
				channel.Open();
				var message = Message.CreateMessage(_binding.MessageVersion, info.Action, new SerializerBodyWriter(request, typeof(TRequest)));
				using (var reply = channel.Request(message))
				{
					if (reply.IsFault)
					{
						// int.MaxValue removes the size limit when reading the fault.
						var fault = MessageFault.CreateFault(reply, int.MaxValue);
						throw new CFFaultException(fault.Reason.GetMatchingTranslation().Text);
					}

					using (var reader = reply.GetReaderAtBodyContents())
					{
						return (TResponse)new XmlSerializer(typeof(TResponse)).Deserialize(reader);
					}
				}
			}
			finally
			{
				// Runs on success, fault or error, closing the factory opened above.
				factory.Close();
			}
		}

		/// <summary>
		/// Whether the binding secures its messages, so the protection requirements apply.
		/// </summary>
		protected static bool IsSecureMessageBinding(Binding binding)
		{
			return binding.CreateBindingElements().Find<SecurityBindingElement>() != null;
		}

		protected static void ApplyProtection(string action, ScopedMessagePartSpecification parts, bool protection)
		{
			// True asks for the message body to be protected; the parameterless form names no
			// parts.
			var specification = protection ? new MessagePartSpecification(true) : new MessagePartSpecification();
			if (action == "*")
			{
				// "*" applies the parts to every action instead of one.
				parts.AddParts(specification);
			}
			else
			{
				parts.AddParts(specification, action);
			}
		}

		private sealed class SerializerBodyWriter : BodyWriter
		{
			private readonly object _body;
			private readonly Type _type;

			public SerializerBodyWriter(object body, Type type)
				: base(true)
			{
				_body = body;
				_type = type;
			}

			protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
			{
				new XmlSerializer(_type).Serialize(writer, _body);
			}
		}
	}
}
