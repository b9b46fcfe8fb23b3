/*
 * Holds protocol tag 1 with a response message that carries errno as field 0 and challenge as
 * field 1. Each setter marks its field in has_field, and encode writes only marked fields. A field
 * that was never assigned is therefore left out of the encoding rather than sent as a default.
 */
namespace SprotoType
{ 
	using Sproto;
	
	public class Challenge
	{
		public const int Tag = 1;
		
		
		//@class Challenge
		public class response : SprotoTypeBase {
			/// <summary>
			/// Sizes the presence bitset; tags 0 and 1 need a count of 2.
			/// </summary>
			private static int max_field_count = 2;
			public response() : base(max_field_count) {}
			/// <summary>
			/// Decodes at once, so a response built from bytes already has its fields and presence
			/// bits set.
			/// </summary>
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			
			
			//@challenge response.errno 0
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
			
			public bool HasErrno { 
				get {
					return has_field.has_field(0);
				}
			}
			//@challenge response.challenge 1
			private string _challenge;
			public string challenge {
				get {
    				return _challenge;
				}
				set {
					has_field.set_field(1, true);
					_challenge = value;
				}
			}
			
			public bool HasChallenge { 
				get {
					return has_field.has_field(1);
				}
			}
			protected override void decode() {
				int tag = -1;
				// Reads until read_tag reports -1; unknown tags are skipped with read_unknow_data
				// so that extra fields from the peer don't stop parsing.
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
						case 0 :
							errno = deserialize.read_integer();
							break;
						case 1 :
							challenge = deserialize.read_string();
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
					serialize.write_integer(errno, 0);
				}
				if (has_field.has_field(1))
				{
					serialize.write_string(challenge, 1);
				}
				return serialize.close();
			}
		}
	}
}
