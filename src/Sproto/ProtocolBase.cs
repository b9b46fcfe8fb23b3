/*
 * Gives each protocol instance its own ProtocolFunctionDictionary, exposed through the read-only
 * Protocol property.
 */
using System.Net.Sockets;

using SprotoType;

namespace Sproto
{
	public abstract class  ProtocolBase {

		

		protected ProtocolBase(){
			
		}

		private ProtocolFunctionDictionary _Protocol = new ProtocolFunctionDictionary();
		public ProtocolFunctionDictionary Protocol{ get{ return _Protocol; } }

	}
}
