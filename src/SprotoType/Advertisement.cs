/*
 * Message pair for protocol tag 4: a request carrying platform, device and channel, and a response
 * carrying an error code and channel. Each property setter marks its tag in the base class
 * presence flags, decode reads tagged fields back through those setters, and encode writes only
 * flagged fields in tag order. Because decode goes through the setters, a decoded message encodes
 * again exactly the fields it received, without any unrecognised tags.
 */
namespace SprotoType
{
    public class Advertisement
    {
        public const int Tag = 4;
        public class request : Sproto.SprotoTypeBase
        {
            /// <summary>
            /// Sizes the presence flags and serializer; the tags 0 to 2 used below must stay under
            /// this count.
            /// </summary>
            static int max_field_count = 3;

            private long _platform;
            private string _device;
            private SprotoType.ChannelDesc _channel;

            public request() : base(max_field_count) { }

            /// <summary>
            /// The base constructor builds the deserializer over buffer, so decode can run at once;
            /// init reuses an instance with new data.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }

            public long platform
            {
                set
                {
                    // Marks tag 0 present even when the value is 0, so an explicitly set zero is
                    // still encoded.
                    has_field.set_field(0, true);
                    _platform = value;
                }
                get
                {
                    return _platform;
                }
            }

            public bool HasPlatform
            {
                get { return has_field.has_field(0); }
            }

            public string device
            {
                set
                {
                    has_field.set_field(1, true);
                    _device = value;
                }
                get
                {
                    return _device;
                }
            }

            public bool HasDevice
            {
                get { return has_field.has_field(1); }
            }

            public SprotoType.ChannelDesc channel
            {
                set
                {
                    has_field.set_field(2, true);
                    _channel = value;
                }
                get
                {
                    return _channel;
                }
            }

            public bool HasChannel
            {
                get { return has_field.has_field(2); }
            }

            protected override void decode()
            {
                // Loops until read_tag yields -1; each tag picks which reader consumes the next
                // value.
                for (int tag = -1; (tag = deserialize.read_tag()) != -1; )
                {
                    switch (tag)
                    {
                        case 0: //platform
                            {
                                platform = deserialize.read_integer();
				                break;
                            }
                        case 1: //device
                            {
                                device = deserialize.read_string();
				                break;
                            }
                        case 2: //channel
                            {
                                // ChannelDesc is decoded as a nested sproto object.
                                channel = deserialize.read_obj<SprotoType.ChannelDesc>();
				                break;
                            }
                        default:
                        // Unrecognised tags are skipped with read_unknow_data so the fields after
                        // them are still read.
                        deserialize.read_unknow_data();
				        break;
                }
            }
        }

            public override int encode(Sproto.SprotoStream stream)
            {
                // Fields are written between open and close in ascending tag order; unset fields
                // are left out entirely.
                serialize.open(stream);

                if (has_field.has_field(0))
                {
                    serialize.write_integer(platform, 0);
                }

                if (has_field.has_field(1))
                {
                    serialize.write_string(device, 1);
                }

                if (has_field.has_field(2))
                {
                    serialize.write_obj(channel, 2);
                }
  
                return serialize.close();
            }
        }
        public class response : Sproto.SprotoTypeBase
        {
            /// <summary>
            /// Two fields, tags 0 and 1; the flag set holds no slot for tag 2.
            /// </summary>
            static int max_field_count = 2;

            private long _error;
            private SprotoType.ChannelDesc _channel;

            public response() : base(max_field_count) { }

            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
  
            public long error
            {
                set 
                {
                    // Marks tag 0 present, so a response with error = 0 still carries the field
                    // when encoded.
                    has_field.set_field(0,true);
                    _error = value;
                }
                get
                {
                    return _error ;
                }
            }

            public bool HasError
            {
                get { return has_field.has_field(0); }
            }

            public SprotoType.ChannelDesc channel
            {
                set 
                {
                    has_field.set_field(1,true);
                    _channel = value;
                }
                get
                {
                    return _channel ;
                }
            }

            public bool HasChannel
            {
                get { return has_field.has_field(1); }
            }
  
            protected override void decode()
            {
                // Same tag loop as request.decode, with tag 1 here meaning channel rather than
                // device.
                for (int tag = -1; (tag = deserialize.read_tag()) != -1;)
                {
                    switch (tag)
                    {
                        case 0: //error
                            { 
                                error = deserialize.read_integer();
			        break;
                            }
                        case 1: //channel
                            { 
                                channel = deserialize.read_obj<SprotoType.ChannelDesc>();
			        break;
                            }
                        default:
                        deserialize.read_unknow_data();
			break;
                }
            }
        }
  
            public override int encode(Sproto.SprotoStream stream)
            {
                // Writes error, then channel, each only when its flag is set; a new response with
                // nothing set encodes with no fields.
                serialize.open(stream);

                if (has_field.has_field(0))
                {
                    serialize.write_integer(error, 0);
                }

                if (has_field.has_field(1))
                {
                    serialize.write_obj(channel, 1);
                }
  
                return serialize.close();
            }
        }
  }
}
