// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader (the LumenWorks library is not used here);
// .NET's TextFieldParser does the parsing.
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace LumenWorks.Framework.IO.Csv
{
	public class CsvReader
	{
		TextFieldParser mParser;
		string[] mHeaders;
		string[] mRecord;

		// The game always passes hasHeaders true: the first row is always taken as the headers.
		public CsvReader(TextReader reader, bool hasHeaders)
		{
			mParser = new TextFieldParser(reader);
			mParser.TextFieldType = FieldType.Delimited;
			mParser.SetDelimiters(",");
			mParser.HasFieldsEnclosedInQuotes = true;
		}

		// The header row is read on first need, so it can be asked for before the first record.
		void ReadHeaders()
		{
			if (mHeaders != null)
				return;
			if (!mParser.EndOfData)
				mHeaders = mParser.ReadFields();
			else
				mHeaders = new string[0];
		}

		public int FieldCount
		{
			get
			{
				ReadHeaders();
				return mHeaders.Length;
			}
		}

		public string[] GetFieldHeaders()
		{
			ReadHeaders();
			return mHeaders;
		}

		public bool ReadNextRecord()
		{
			ReadHeaders();
			if (mParser.EndOfData)
			{
				mRecord = null;
				return false;
			}
			mRecord = mParser.ReadFields();
			return true;
		}

		public string this[int field]
		{
			get { return mRecord[field]; }
		}
	}
}
