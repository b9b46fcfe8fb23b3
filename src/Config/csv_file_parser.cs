/*
 * Turns CSV text into rows of named cells. parse_content splits the text into lines and reads the
 * first line as the header. Each later line, from the third on, goes through parse_line, which
 * cuts it into cells keyed by column index; handle_quote and handle_alpha pass the line position
 * back and forth to read quoted cells. A row is kept only if it has as many cells as the header.
 * It is then stored as a Hashtable that maps each header text to its cell text, under keys 0 to
 * count - 1.
 */
namespace Config
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// This class is used to parse one string in each line of csv file.
    /// </summary>
    public class csv_file_parser
    {
        private const char COMMA = ',';
        private const char QUOTE = '"';

        /// <summary>
        /// Cursor state for one line: ht receives cells keyed by column index, cur is the next
        /// column index, last is the offset where the current cell's text starts, and tail is the
        /// line length.
        /// </summary>
        private class parser
        {
            public Hashtable ht;	// instance of content
            public int cur;
            public int last;
            public int tail;
        };

        public int count
        {
            get { return elements.Count; }
        }

        /// <summary>
        /// Returns null for any index at or past count; the returned Hashtable is the same object
        /// that the next parse_content call clears, so read it before parsing again.
        /// </summary>
        public Hashtable this[int index]
        {
            get
            {
                if (index < count)
                {
                    return elements[index];
                }
                return null;
            }
        }

        public csv_file_parser()
        {
            elements = new Dictionary<int, Hashtable>();
        }

        /// <summary>
        /// Clears each row Hashtable in place before dropping them, so rows handed out by the
        /// indexer are emptied too.
        /// </summary>
        private void initialize()
        {
            for (int i = 0; i < count; i++)
            {
                elements[i].Clear();
            }
            elements.Clear();
        }

        //
        // handle a quote case: "xxx"
        //
        private int handle_quote(string s, int index, parser ps)
        {
            // Reached right after a closing quote at the end of the line: the cell runs from last
            // up to the quote, and a doubled quote becomes one quote.
            if (index >= ps.tail)
            {
                string cell = s.Substring(ps.last, index - 1 - ps.last);
                ps.ht.Add(ps.cur, cell.Replace("\"\"", "\""));
                ps.cur++;
                return index;
            }

            char c = s[index];
            index++;

            // the end of a cell
            if (c == COMMA)
            {
                // index now sits past both the closing quote and the comma, so minus 2 leaves both
                // out of the cell.
                string cell = s.Substring(ps.last, index - 2 - ps.last);

                ps.ht.Add(ps.cur, cell.Replace("\"\"", "\""));
                ps.cur++;
            }
            else
            {
                // The quote was not followed by a comma, so it is taken as the first half of a
                // doubled quote, and scanning of the same quoted cell goes on.
                c = s[index];
                index++;
                if (c == QUOTE)
                {
                    index = handle_quote(s, index, ps);
                }
                else
                {
                    index = handle_alpha(s, index, ps);
                }
            }

            return index;
        }

        //
        // handle a alpha of cell
        //
        private int handle_alpha(string s, int index, parser ps)
        {
            // Scans forward to the next quote and hands off to handle_quote; it has no end-of-line
            // check, so a quoted cell needs a closing quote on the same line.
            int find = 0;

            while (find == 0)
            {
                char c = s[index];
                index++;

                if (c == QUOTE)
                {
                    index = handle_quote(s, index, ps);
                    find = 1;
                }
            }

            return index;
        }

        // 
        // parse one element of table in line
        //
        private void parse_line(string s, Hashtable t)
        {
            int i = 0;
            // c starts as a non-comma, so an empty line adds no cells at all.
            char c = 'A';
            parser ps = new parser();

            ps.ht = t;
            ps.tail = s.Length;

            do
            {
                ps.last = i;

                // exit
                if (i >= ps.tail)
                {
                    // A line that ends in a comma gets one last empty cell, e.g. "a,b," yields
                    // "a", "b", "".
                    if (c == COMMA)
                    {
                        ps.ht.Add(ps.cur, String.Empty);
                    }
                    break;
                }

                c = s[i];
                i++;

                // add an empty cell
                if (c == COMMA)
                {
                    ps.ht.Add(ps.cur, String.Empty);
                    ps.cur++;
                }
                else if (c == QUOTE)
                {
                    // Moves the cell start past the opening quote so it is not part of the cell
                    // text.
                    ps.last++;
                    c = s[i];
                    i++;

                    if (c == QUOTE)
                    {
                        i = handle_quote(s, i, ps);
                    }
                    else
                    {
                        i = handle_alpha(s, i, ps);
                    }

                    // Keeps the last consumed character in c, so that a quoted cell followed by a
                    // comma at the end of the line still adds the trailing empty cell above.
                    c = s[i - 1];
                }
                else
                {
                    int find = 0;

                    while (find == 0)
                    {
                        if (c == COMMA)
                        {
                            // i is one past the comma, so i - 1 - last is the length of the cell
                            // without it; for "ab,c" this gives "ab".
                            string cell = s.Substring(ps.last, i - 1 - ps.last);

                            ps.ht.Add(ps.cur, cell.Replace("\"\"", "\""));
                            ps.cur++;
                            find = 1;
                        }
                        else if (i >= ps.tail)
                        {
                            // At the end of the line there is no comma to leave out, so the cell
                            // takes all remaining characters.
                            string cell = s.Substring(ps.last, i - ps.last);

                            ps.ht.Add(ps.cur, cell.Replace("\"\"", "\""));
                            ps.cur++;
                            find = 1;
                        }
                        else
                        {
                            c = s[i];
                            i++;
                        }
                    }
                }
            } while (i <= ps.tail);
        }

        //
        // parse the content of a csv file
        //
        public void parse_content(string c)
        {
            var line_1f = new Hashtable();
            var line_temp = new Hashtable();

            initialize();

            if (c.Length <= 0) return;

            // Splits only on CRLF and drops empty lines, so blank lines never count as rows; a
            // file with LF-only endings yields one line.
            string[] table = c.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            // The header cells are keyed 0, 1, 2…, and those indexes line up with the data cells
            // below.
            parse_line(table[0], line_1f);

            // Starts at 2 because row 1 is skipped; kept rows are stored under keys 0 to count - 1.
            for (int i = 2; i < table.Length; i++)
            {
                line_temp.Clear();
                parse_line(table[i], line_temp);
                // Rows whose cell count differs from the header are dropped; the next kept row takes
                // the next key.
                if (line_temp.Count == line_1f.Count)
                {
                    Hashtable hash = new Hashtable();

                    // The header text becomes the key, so csv_table can match columns to field
                    // names.
                    for (int index = 0; index < line_1f.Count; index++)
                    {
                        hash.Add(line_1f[index], line_temp[index]);
                    }

                    elements.Add(count, hash);
                }
            }
        }

        Dictionary<int, Hashtable> elements;
        private string[] separator = new string[]
        {
                "\r\n"
        };
    }
}
