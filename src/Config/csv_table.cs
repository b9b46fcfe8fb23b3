/*
 * Loads config tables from CSV text assets on first use and caches them by type name.
 * csv_table.init must run first: it creates the cache and has csv_tables_parser fill its map from
 * type name to key column. A lookup of a type not yet cached calls parse_table. That reads
 * Resources "csv/<TypeName>", parses it with csv_file_parser and builds one object per row by
 * reflection, copying each header-named cell into the public field of the same name. Fields of a
 * generic type are filled as lists through parse_assist, whose per-type profiles give the item
 * index range and the column name pattern. Rows are stored in a Hashtable keyed by the value of
 * the key field.
 */
namespace Config
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine;

    /// <summary>
    /// 类(parse_assist)，配置表数据解析的辅助者。
    /// </summary>
    public class parse_assist
    {
        /// <summary>
        /// The item range from begin to stop is inclusive; format maps an item field name to a
        /// composite format string whose {0} is filled with the item index.
        /// </summary>
        private class profile
        {
            public int begin;                                   // 数据开始索引
            public int stop;                                    // 数据终止索引
            public Dictionary<string, string> format;           // 列表类型的成员变量映射表

            private profile() { }

            public profile(int min, int max)
            {
                format = new Dictionary<string, string>();

                begin = min;
                stop = max;
            }
        }

        private Dictionary<string, profile> profiles;

        private parse_assist()
        {
            profiles = new Dictionary<string, profile>();
        }

        //
        // 数据解析辅助对象访问接口
        //
        private static parse_assist _instance = null;
        public static parse_assist instance()
        {
            if (_instance == null)
            {
                _instance = new parse_assist();
            }

            return _instance;
        }

        //
        // 返回一个列表元素的实际类型的名称
        //
        public string get_actual_name(System.Type tt, string name, int index)
        {
            if (!profiles.ContainsKey(tt.Name)) Debuger.LogError(tt.Name + " is not found in profiles");
            profile pro = profiles[tt.Name];
            // With a format such as "item{0}_id" and index 3, this yields the column name
            // "item3_id".
            return string.Format(pro.format[name], index);
        }

        //
        // 解析列表类型
        // ct：待解析的表；
        // ht：解析的列表表项；
        // lt：列表类型
        // it：列表项类型
        // object：解析后的列表
        //
        public object parse_list_item(csv_table ct, Hashtable ht, System.Type lt, System.Type it)
        {
            if (!profiles.ContainsKey(it.Name)) Debuger.LogError(it.Name + " is not found in profiles");
            profile pro = profiles[it.Name];
            // Looks up the profile by the item type's name, not the list type's name.
            return ct.parse_list_items(pro.begin, pro.stop, ht, lt, it, this);
        }
    }

    /// <summary>
    /// A csv_tables_parser instance is used to parse one csv file.
    /// </summary>
    public class csv_tables_parser
    {
        //
        // 描述：构造函数
        //
        public csv_tables_parser()
        {
        }

        /// <summary>
        /// 描述：解析csv表格文件
        /// </summary>
        /// <param name="csv">csv表格管理者</param>
        /// <param name="type">表格的导出类型</param>
        public static void parser(csv_table csv, System.Type type, String name)
        {
            parse_assist pa = parse_assist.instance();

            // name must have been registered by initialize, because the value found there is the
            // name of the key field.
            csv.parse_table(type, name_map[name] as string, pa);
        }

        //
        // 初始化csv文件到结构体的映射表
        //
        public static void initialize()
        {
            // The value is the field whose cell becomes the row's lookup key; every table here is
            // keyed by id except d_score.
            name_map.Add("d_wall", "id");
            name_map.Add("d_wall_library", "id");
            name_map.Add("d_item", "id");
            // The byte order mark is stripped when the file is loaded, so the key is plain "id".
            name_map.Add("d_language", "id");
            name_map.Add("d_get", "id");
            name_map.Add("d_rhythm", "id");
            name_map.Add("d_checkpoint", "id");
            name_map.Add("d_addition", "id");
            name_map.Add("d_chapter", "id");
            name_map.Add("d_loop", "id");
            name_map.Add("d_skill", "id");
            name_map.Add("d_audio", "id");
            name_map.Add("d_skin", "id");
            // d_score rows are looked up by wall type, so callers pass a wall_type value.
            name_map.Add("d_score", "wall_type");
            name_map.Add("d_grade", "id");
        }

        /// <summary>
        /// Static and filled only by initialize, which init calls once; a second Add of the same
        /// name would throw.
        /// </summary>
        static Hashtable name_map = new Hashtable();
    }

    /// <summary>
    /// 描述：csv表格的整体对象（表格对象类）
    /// A csv table is a management about all tables except listing...
    /// </summary>
    public class csv_table
    {
        //
        // 描述：访问csv_table对象的接口函数:初始化csv_table对象的Instance对象
        //
        private static csv_table _instance = null;
        public static csv_table instance()
        {
            if (_instance == null)
            {
                _instance = new csv_table();
            }

            return _instance;
        }

        //
        // 描述：
        // 解析列表类型的对象
        // min 列表中的最小编号
        // max 列表中的最大编号
        // table 名称与值映射表
        // lt 列表的类型
        // it 列表元素的类型
        // pt 解析辅助者
        //
        public object parse_list_items(int min, int max, Hashtable table, System.Type lt, System.Type it, parse_assist pa)
        {
            // Builds one item of type it for each index from min to max inclusive, e.g. min 1 and
            // max 3 give three items, and reads each field from the column named by
            // get_actual_name.
            FieldInfo[] it_fields = it.GetFields();
            string ni;

            object list = System.Activator.CreateInstance(lt);

            for (int i = min; i <= max; i++)
            {
                object ob = System.Activator.CreateInstance(it);

                foreach (FieldInfo fi in it_fields)
                {
                    ni = pa.get_actual_name(it, fi.Name, i);
                    try
                    {
                        // A missing column makes table[ni] null and ToString throws; that error
                        // and any conversion error are caught and logged, and the field keeps its
                        // default.
                        fi.SetValue(ob, System.Convert.ChangeType(table[ni].ToString(), fi.FieldType));
                    }
                    catch (Exception e)
                    {
                        Debuger.LogError(e.Message);
                    }
                }

                // Calls Add through reflection, so lt can be any type with a public instance Add
                // that takes an item.
                lt.InvokeMember("Add",
                    BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public,
                    null, list, new object[] { ob });
            }

            return list;
        }

        /// <summary>
        /// 获取类型的范型（C#目前只用于单泛型类型）
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>泛型类型</returns>
        private System.Type get_generic_type(System.Type type)
        {
            System.Type[] v = null;

            // Any generic field type is treated as a list, and its first type argument is used as
            // the item type; non-generic fields are read as single cells.
            if (type.IsGenericType)
            {
                v = type.GetGenericArguments();
                return (v.Length > 0) ? v[0] : null;
            }

            return null;
        }

        /// <summary>
        /// 描述：解析csv表格
        /// 功能：解析一个csv文件内容，并存储到指定的结构中；
        /// </summary>
        public void parse_table(System.Type type, string key, parse_assist pa)
        {
            FieldInfo[] fields = type.GetFields();

            TextAsset asset = null;
            Hashtable table = null;

            // One parser is shared by all tables, and each parse_content call clears the rows of
            // the previous file.
            if (parser == null)
            {
                parser = new csv_file_parser();
            }

            // For example, d_skin is read from the resource "csv/d_skin", the same name used as
            // the cache key.
            asset = UnityEngine.Resources.Load<TextAsset>(csv_home + type.Name);
            parser.parse_content(asset.text);

            if (parser.count > 0)
            {
                // table stays null for a file with no data rows, and null is stored for it.
                table = new Hashtable();
            }

            for (int i = 0; i < parser.count; i++)
            {
                object val = System.Activator.CreateInstance(type);
                FieldInfo kfield = null;

                for (int index = 0; index < fields.Length; index++)
                {
                    System.Type tt = this.get_generic_type(fields[index].FieldType);

                    if (tt != null)
                    {
                        object v = pa.parse_list_item(this, parser[i], fields[index].FieldType, tt);
                        fields[index].SetValue(val, v);
                    }
                    else
                    {
                        try
                        {
                            // Convert.ChangeType turns the cell string into the field type; if the
                            // cell cannot be converted or the column is missing, the error is
                            // logged and the field keeps its default.
                            fields[index].SetValue(val, System.Convert.ChangeType(parser[i][fields[index].Name], fields[index].FieldType));
                        }
                        catch(Exception ex)
                        {
                            UnityEngine.Debug.LogErrorFormat("FileName:{0}, KeyName:{1}, KeyType:{2}, KeyValue:{3}, ErrorCode:{4}",
                            type.Name, fields[index].Name, fields[index].FieldType, parser[i][fields[index].Name],ex.Message);
                        }

                        // Only scalar fields can become the key; the key name is trimmed before
                        // the compare.
                        if (fields[index].Name == key.Trim())
                        {
                            kfield = fields[index];
                        }
                    }
                }

                // The key is the boxed field value, so an int key is found only with an int
                // lookup; two rows with the same key make Hashtable.Add throw.
                table.Add(kfield.GetValue(val), val);
            }

            tables.Add(type.Name, table);
        }

        /// <summary>
        /// Creates the cache and the name map only on the first call; every lookup below needs
        /// tables to exist, so init has to run before any get_info or get_table.
        /// </summary>
        public void init()
        {
            if (tables == null)
            {
                tables = new Dictionary<string, Hashtable>();
                try
                {
                    csv_tables_parser.initialize();
                }
                catch (Exception e)
                {
                    throw new Exception("Parse json files failed:" + e.Message);
                }
            }
        }

        //
        // 描述：查表函数
        //
        T1 get_info<T1, T2>(T2 key)
        {
            // Tables are cached under T1's type name, which is also the resource file name and the
            // key into the name map.
            System.Type tt = typeof(T1);
            string name = tt.Name;

            Hashtable ht = null;

            if (!(tables.ContainsKey(name)))
            {
                csv_tables_parser.parser(this, tt, name);
            }

            ht = tables[name];

            // Returns default(T1), which is null for the data classes, when the key is absent or
            // the table had no rows.
            return (ht != null && ht.ContainsKey(key)) ? (T1)ht[key] : default(T1);
        }
		
        public T get_info<T>(int key)
        {
            return get_info<T, System.Int32>(key);
        }

        public T get_info<T>(string key)
        {
            return get_info<T, System.String>(key);
        }

        /// <summary>
        /// Same lazy loading as get_info; the result is null for a file with no data rows.
        /// </summary>
        public Hashtable get_table<T>()
        {
            System.Type type = typeof(T);
            string name = type.Name;

            if (!(tables.ContainsKey(name)))
            {
                csv_tables_parser.parser(this, type, name);
            }

            return tables[name];
        }

        private Dictionary<string, Hashtable> tables;

        private const string csv_home = "csv/";                     // 配置文件存储目录

        private csv_file_parser parser;		                        // to parse a csv file

        /// <summary>
        /// Private, so instance() is the only way to get a table object.
        /// </summary>
        private csv_table() { }										// 防止外部直接通过默认构造函数初始化this
    }
}
