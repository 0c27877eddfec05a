/*
 * Plain holder pairing a Version with the text of an SQL script.
 */
using System;

namespace DalviVia.CE.App.Data
{
	internal class DatabaseUpgradeInfo
	{
		public Version Version { get; set; }
		public string SQLScript { get; set; }
	}
}
