/*
 * Holds protocol tag 2 as a request and response pair. The request carries client_pub as field 0;
 * the response carries errno as field 0 and server_pub as field 1. Both follow the same pattern:
 * setters mark presence, encode writes only marked fields, and the byte-array constructor decodes
 * at once. Request and response number their fields independently, so tag 0 means client_pub in
 * one and errno in the other.
 */
namespace SprotoType
{ 
	using Sproto;
	
	public class Handshake
	{
		public const int Tag = 2;
		
		
		//@class Handshake
		public class request : SprotoTypeBase {
			/// <summary>
			/// One field, so the bitset tracks only tag 0.
			/// </summary>
			private static int max_field_count = 1;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			
			
			//@handshake request.client_pub 0
			private string _client_pub;
			public string client_pub {
				get {
    				return _client_pub;
				}
				set {
					has_field.set_field(0, true);
					_client_pub = value;
				}
			}
			
			public bool HasClient_pub { 
				get {
					return has_field.has_field(0);
				}
			}
			protected override void decode() {
				int tag = -1;
				// Any tag other than 0 is skipped, so a buffer written with more fields still
				// yields client_pub.
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
						case 0 :
							client_pub = deserialize.read_string();
							break;
						default :
							deserialize.read_unknow_data();
							break;
					}
				}
			}
			public override int encode(SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0))
				{
					serialize.write_string(client_pub, 0);
				}
				return serialize.close();
			}
		}
		//@class Handshake
		public class response : SprotoTypeBase {
			/// <summary>
			/// Two fields, tags 0 and 1.
			/// </summary>
			private static int max_field_count = 2;
			public response() : base(max_field_count) {}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			
			
			//@handshake response.errno 0
			private long _errno;
			public long errno {
				get {
    				return _errno;
				}
				set {
					has_field.set_field(0, true);
					_errno = value;
				}
			}
			
			/// <summary>
			/// Lets callers tell a missing errno from an errno of 0.
			/// </summary>
			public bool HasErrno { 
				get {
					return has_field.has_field(0);
				}
			}
			//@handshake response.server_pub 1
			private string _server_pub;
			public string server_pub {
				get {
    				return _server_pub;
				}
				set {
					has_field.set_field(1, true);
					_server_pub = value;
				}
			}
			
			public bool HasServer_pub { 
				get {
					return has_field.has_field(1);
				}
			}
			protected override void decode() {
				int tag = -1;
				// Loops until read_tag returns -1; values arrive through the setters, so the Has
				// flags match what the buffer contained.
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
						case 0 :
							errno = deserialize.read_integer();
							break;
						case 1 :
							server_pub = deserialize.read_string();
							break;
						default :
							deserialize.read_unknow_data();
							break;
					}
				}
			}
			public override int encode(SprotoStream stream) {
				serialize.open(stream);
				// An errno left unset is omitted rather than encoded as 0.
				if (has_field.has_field(0))
				{
					serialize.write_integer(errno, 0);
				}
				if (has_field.has_field(1))
				{
					serialize.write_string(server_pub, 1);
				}
				return serialize.close();
			}
		}
	}
}
