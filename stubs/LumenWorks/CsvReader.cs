// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader (the LumenWorks library is not used here);
// .NET's TextFieldParser does the parsing.
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace LumenWorks.Framework.IO.Csv
{
	public class CsvReader
	{
		TextFieldParser mParser;
		bool mHasHeaders;
		string[] mHeaders;
		string[] mRecord;

		public CsvReader(TextReader reader, bool hasHeaders)
		{
			mParser = new TextFieldParser(reader);
			mParser.TextFieldType = FieldType.Delimited;
			mParser.SetDelimiters(",");
			mParser.HasFieldsEnclosedInQuotes = true;
			mHasHeaders = hasHeaders;
		}

		// The header row is read on first need, so it can be asked for before the first record.
		void ReadHeaders()
		{
			if (mHeaders != null)
				return;
			if (mHasHeaders && !mParser.EndOfData)
				mHeaders = mParser.ReadFields();
			else
				mHeaders = new string[0];
		}

		public int FieldCount
		{
			get
			{
				ReadHeaders();
				if (!mHasHeaders && mRecord != null)
					return mRecord.Length;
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
