/*
 * Describes a channel record with an integer id and four strings, appid, interstitial, rewarded
 * and reserved, numbered 0 to 4. Properties record presence in has_field, and encode emits only
 * present fields, in tag order. Decoding a buffer assigns through the same setters, so a decoded
 * record re-encodes to the same set of fields.
 */
namespace SprotoType
{ 
	using Sproto;
	
	//@type
	public class ChannelDesc : SprotoTypeBase {
		/// <summary>
		/// Covers tags 0 through 4; a new field must raise this count and also add cases to decode
		/// and encode.
		/// </summary>
		private static int max_field_count = 5;
		public ChannelDesc() : base(max_field_count) {}
		public ChannelDesc(byte[] buffer) : base(max_field_count, buffer) {
			decode();
		}
		
		
		//@field ChannelDesc.id 0
		private long _id;
		public long id {
			get {
    			return _id;
			}
			set {
				has_field.set_field(0, true);
				_id = value;
			}
		}
		
		/// <summary>
		/// Tells an unset id apart from one set to 0, since both read as 0.
		/// </summary>
		public bool HasId { 
			get {
				return has_field.has_field(0);
			}
		}
		//@field ChannelDesc.appid 1
		private string _appid;
		public string appid {
			get {
    			return _appid;
			}
			set {
				has_field.set_field(1, true);
				_appid = value;
			}
		}
		
		public bool HasAppid { 
			get {
				return has_field.has_field(1);
			}
		}
		//@field ChannelDesc.interstitial 2
		private string _interstitial;
		public string interstitial {
			get {
    			return _interstitial;
			}
			set {
				has_field.set_field(2, true);
				_interstitial = value;
			}
		}
		
		public bool HasInterstitial { 
			get {
				return has_field.has_field(2);
			}
		}
		//@field ChannelDesc.rewarded 3
		private string _rewarded;
		public string rewarded {
			get {
    			return _rewarded;
			}
			set {
				has_field.set_field(3, true);
				_rewarded = value;
			}
		}
		
		public bool HasRewarded { 
			get {
				return has_field.has_field(3);
			}
		}
		//@field ChannelDesc.reserved 4
		private string _reserved;
		public string reserved {
			get {
    			return _reserved;
			}
			set {
				has_field.set_field(4, true);
				_reserved = value;
			}
		}
		
		public bool HasReserved { 
			get {
				return has_field.has_field(4);
			}
		}
		protected override void decode() {
			int tag = -1;
			// Field order in the buffer doesn't matter: each tag is handled as it arrives, and
			// unknown ones are skipped.
			while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
					case 0 :
						id = deserialize.read_integer();
						break;
					case 1 :
						appid = deserialize.read_string();
						break;
					case 2 :
						interstitial = deserialize.read_string();
						break;
					case 3 :
						rewarded = deserialize.read_string();
						break;
					case 4 :
						reserved = deserialize.read_string();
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
				serialize.write_integer(id, 0);
			}
			if (has_field.has_field(1))
			{
				// A string set to null still counts as present and is passed to write_string.
				serialize.write_string(appid, 1);
			}
			if (has_field.has_field(2))
			{
				serialize.write_string(interstitial, 2);
			}
			if (has_field.has_field(3))
			{
				serialize.write_string(rewarded, 3);
			}
			if (has_field.has_field(4))
			{
				serialize.write_string(reserved, 4);
			}
			return serialize.close();
		}
	}
}
