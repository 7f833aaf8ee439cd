/*
 * Looks up, lists and inserts rows of ps_tag for the selected store language. Result objects come
 * from the static tag prototype through CreateNew, so it must be set first. GetTag never returns
 * null: for a name that is not found it returns a new tag with Id -1, which
 * dbProductTag.PersistProductTag treats as unsaved. PersistTag inserts a tag and returns its new
 * auto-increment id.
 */
using PRIVALIN_Interface;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SyleLin
{
    public class dbTag : DbReader
    {
        public static ITag tag;

        /// <summary>
        /// {0} receives the where clause built by each caller.
        /// </summary>
        private const string TagQuery = "select * from ps_tag {0}";

        public ITag GetTag(string TagName)
        {
            ITag returntag = null;
            DBConnect con = new DBConnect();

            // The name is passed as a trimmed parameter, while the language id is written into the
            // text. If several rows match, the last one read is kept.
            string query = string.Format(TagQuery, "where name =@name and id_lang=" + SharedVariables.SelectedStoreLanguageId);

            using (con.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, con.connection))
                {
                    command.Parameters.AddWithValue("@name", TagName.Trim());
                    if (con.OpenConnection())
                    {
                        using (MySqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                returntag = tag.CreateNew();
                                returntag.Id = ParseReader<long>(reader["id_tag"].ToString());
                                returntag.Name = reader["name"].ToString();
                                returntag.IdLang = ParseReader<int>(reader["id_lang"].ToString());
                            }
                        }
                    }
                }
            }

            // Reached when the name is not found or the connection did not open. The placeholder
            // keeps the untrimmed name and the current language.
            if (returntag == null)
            {
                returntag = tag.CreateNew();
                returntag.Id = -1;
                returntag.Name = TagName;
                returntag.IdLang = SharedVariables.SelectedStoreLanguageId;
            }

            return returntag;
        }

        /// <summary>
        /// Returns every tag of the current language, or an empty list if the connection does not
        /// open.
        /// </summary>
        public List<ITag> GetTags()
        {
            List<ITag> returntags = new List<ITag>();
            DBConnect con = new DBConnect();

            string query = string.Format(TagQuery, "where id_lang=" + SharedVariables.SelectedStoreLanguageId);

            using (con.connection)
            {
                using (MySqlCommand command = new MySqlCommand(query, con.connection))
                {
                    if (con.OpenConnection())
                    {
                        using (MySqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                ITag returntag = tag.CreateNew();
                                returntag.Id = ParseReader<long>(reader["id_tag"].ToString());
                                returntag.Name = reader["name"].ToString();
                                returntag.IdLang = ParseReader<int>(reader["id_lang"].ToString());
                                returntags.Add(returntag);
                            }
                        }
                    }
                }
            }

            return returntags;
        }

        public int PersistTag(ITag _tag)
        {
            DBConnect con = new DBConnect();
            // Both statements run in one command, and ExecuteScalar returns the value of SELECT
            // LAST_INSERT_ID(), the id generated by this connection's insert.
            string Query = $@"INSERT INTO `ps_tag` (`id_lang`,`name`) VALUES ({_tag.IdLang},@name );
SELECT LAST_INSERT_ID();";
            // Stays -1 if the connection does not open, the same value GetTag uses for an unsaved
            // tag.
            int resultId = -1;

            using (con.connection)
            {
                using (MySqlCommand command = new MySqlCommand(Query, con.connection))
                {
                    // A null name is stored as an empty string.
                    command.Parameters.AddWithValue("@name", _tag.Name ?? string.Empty);
                    if (con.OpenConnection()) resultId = ParseReader<int>(command.ExecuteScalar().ToString());
                }
            }

            return resultId;
        }
    }
}
