/*
 * Loads game tables from CSV files once at startup. CSVManager's Awake reads the convention file
 * and the help file through a CsvContext. Convention rows go into a list and an id-keyed
 * dictionary, and help rows are appended to a list. The row classes map CSV columns onto
 * properties through CsvColumn attributes, and every column is marked as nullable. CSVParser is a
 * base component: it only creates its own CsvContext in Awake and leaves Parse empty for
 * subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSV;

public class CSVManager : SingleMonoBehaviour<CSVManager>
{
	public const string CSV_PATH = "Assets/CSV";
	public const string CSV_CONVENTION = "m_convention";
	public const string CSV_HELP = "m_help";

	CsvContext mCsvContext;
	public List<ConventionCSVStructure> conventionList;
	public Dictionary<int, ConventionCSVStructure> conventionDic;
	public List<VersionCSVStructure> versionList;
	public List<HelpJson.HelpData> helpList = new List<HelpJson.HelpData>();

	protected override void Awake()
	{
		base.Awake();
		// LoadCSV runs only on an Awake that finds isInited false. helpList is appended to rather
		// than replaced, so loading a second time would duplicate its rows.
		if (!isInited)
		{
			LoadCSV();
			isInited = true;
		}
	}

	void Start()
	{
	}

	void LoadCSV()
	{
		mCsvContext = new CsvContext();
		// When a file is missing it is skipped without a message, and conventionList and
		// conventionDic stay null rather than becoming empty.
		if (FileManager.Exists (PathConstant.CLIENT_CSV_PATH + CSV_CONVENTION + ".csv")) {
			IEnumerable<ConventionCSVStructure> conventionTemplate = mCsvContext.Read<ConventionCSVStructure> (PathConstant.CLIENT_CSV_PATH + CSV_CONVENTION + ".csv");    
			conventionList = new List<ConventionCSVStructure>(conventionTemplate);
			conventionDic = new Dictionary<int, ConventionCSVStructure>();
			for (int i = 0; i < conventionList.Count; i++) {
				// With duplicate ids the first row wins. For example, ids 5, 5, 7 give three list
				// entries but only two dictionary keys, and id 5 maps to the first row.
				if (!conventionDic.ContainsKey (conventionList [i].id)) {
					conventionDic.Add (conventionList [i].id, conventionList [i]);
				}
			}
		}
		if (FileManager.Exists (PathConstant.CLIENT_CSV_PATH + CSV_HELP + ".csv")) {
			IEnumerable<HelpJson.HelpData> helpTemplate = mCsvContext.Read<HelpJson.HelpData> (PathConstant.CLIENT_CSV_PATH + CSV_HELP + ".csv");    
			helpList.AddRange (helpTemplate);
		}
		
		
	}

}
	

public class CSVParser:MonoBehaviour{ 
	protected CsvContext csvContext;

	void Awake()
	{
		csvContext = new CsvContext ();
	}

	public virtual void Parse()
	{
	}
}

[Serializable]
public class ConventionCSVStructure
{
	[CsvColumn(CanBeNull = true)]
	public int id { get; set;}

	[CsvColumn(CanBeNull = true)]
	public string title { get; set;}

	[CsvColumn(CanBeNull = true)]
	public string description { get; set;}
}
public class NGCSVStructure
{
	[CsvColumn(CanBeNull = true)]
	public int id { get; set;}

	[CsvColumn(CanBeNull = true)]
	public string name { get; set;}
}

public class VersionCSVStructure
{
	[CsvColumn(CanBeNull = true)]
	public string ID { get; set;}

	[CsvColumn(CanBeNull = true)]
	public string FileName { get; set;}

	[CsvColumn(CanBeNull = true)]
	public int FileSize { get; set;}

	[CsvColumn(CanBeNull = true)]
	public int IsAssetBundle { get; set;}

	[CsvColumn(CanBeNull = true)]
	public int IsCSV { get; set;}

	[CsvColumn(CanBeNull = true)]
	public string HashCode { get; set;}

}
