/*
 * Defines a sproto message with two optional integer fields: type at tag 0 and session at tag 1.
 * Each setter records its field in has_field, so encode writes only the fields that were assigned.
 * Building a Package from a byte array decodes it at once. decode reads tags until read_tag
 * returns -1.
 */
using Sproto;

namespace SprotoType
{
	public class Package :  SprotoTypeBase
	{
		private static int max_field_count = 2;

		public Package() : base(max_field_count) {}
		public Package(byte[] buffer) : base(max_field_count, buffer) { 
			decode ();
		}

		private long _type;

		public  long  type { 
			set {
				has_field.set_field(0,true);
				_type = value;
			}
			get {
				return _type;
			}
		}

		public bool HasType {
			get { 
				return has_field.has_field(0);
			}
		}

		private long _session;

		public  long  session { 
			set {
				has_field.set_field(1,true);
				_session = value;
			}
			get {
				return _session;
			}
		}

		public bool HasSession {
			get { 
				return has_field.has_field(1);
			}
		}



		protected override void decode ()
		{
			int tag = -1;
			while (-1 != (tag = deserialize.read_tag ())) {
				switch (tag) {
				case 0 :
						type = deserialize.read_integer();
						break;
				case 1 :
						session = deserialize.read_integer();
						break;
				default:
					// Skipping unknown tags lets a message that carries extra fields still decode.
					deserialize.read_unknow_data ();
					break;
				}
			}
		}

		public override int encode (SprotoStream stream)
		{
			this.serialize.open(stream);
			if(has_field.has_field(0)){
				this.serialize.write_integer(this.type,0);
			}
			if(has_field.has_field(1)){
				this.serialize.write_integer(this.session,1);
			}
			return this.serialize.close();
		}



	}
}
