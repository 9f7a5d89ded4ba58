/*
 * Builds, once, the shared in-memory channel list that every import result and exporter here works
 * against: a DataSet holding one table named Channels. The static constructor defines twelve
 * columns in a fixed order. The exporters depend on that order, because they read fields by
 * position (0 Ip, 1 Chan, 2 Name, 3 Group, 4 Audio, 5 EpgId, 6 Logo) as well as by name (RTP). Ip
 * is the primary key, so each row is identified by its address string.
 */
using System;
using System.Data;

namespace MulticastTV {
    static class ChannelTable {
        /// <summary>
        /// Backing field for Data; exporters always look up Data.Tables["Channels"], so any DataSet
        /// stored here must hold a table of that name with the same column order.
        /// </summary>
        static private DataSet dataset;
        static DataTable t;
        public static DataSet Data {
            get { return dataset; }
            set { dataset = value; }
        }

        /// <summary>
        /// Runs once before the first use of ChannelTable, so Data already holds the empty table
        /// when import or export code first reads it.
        /// </summary>
        static ChannelTable() {
            dataset = new DataSet("ChannelsDataSet");
            t = new DataTable("Channels");

            DataColumn column;
            // These names are also the keys other code uses, e.g. dr["RTP"] in the M3U writers, so
            // renaming one breaks those lookups.
            String ip = "Ip";
            String chan = "Chan";
            String name = "Name";
            String group = "Group";
            String audio = "Audio";
            String epgid = "EpgId";
            String logo = "Logo";
            String vid = "Vid";
            String hd = "HD";
            String rtp = "RTP";
            String sdt = "SDT";
            String ca = "CA";
            
            //first column -- an IP address
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = ip;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            column.ReadOnly = false;
            // With the primary key below, adding a row whose Ip string matches an existing one
            // throws a ConstraintException.
            column.Unique = true;
            t.Columns.Add(column);

            //key column
            DataColumn[] pk = new DataColumn[1];
            pk[0] = column;
            t.PrimaryKey = pk;
            
            column = new DataColumn();
            // Chan is the only non-string column; exporters sort on it and cast it with (int), and
            // a row added without a number gets 0, which the Tano and VLM exports treat specially.
            column.DataType = typeof(Int32);
            column.ColumnName = chan;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = 0;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = name;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            column.ReadOnly = false;
            column.Unique = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = group;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            // Audio holds the language text, possibly a comma list; the CSV and VLM exports keep
            // only its first entry.
            column.ColumnName = audio;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = epgid;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = logo;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = vid;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = hd;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = rtp;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = sdt;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //next column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = ca;
            column.ReadOnly = false;
            column.Unique = false;
            column.DefaultValue = "";
            column.AllowDBNull = false;
            t.Columns.Add(column);

            //put into dataset
            dataset.Tables.Add(t);

        }
    }
}
