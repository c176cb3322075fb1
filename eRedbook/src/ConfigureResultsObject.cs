/*
 * SQLite row holding one result option's name and on/off state.
 */
using System;
using SQLite;

namespace eRedbook
{
	public class ConfigureResultsObject
	{
		[PrimaryKey, AutoIncrement]
		public int id { get; set; }
		public string name { get; set; }
		public Boolean isToggled { get; set; }
	}
}
