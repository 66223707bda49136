/*
 * XML-serializable container of datapoint series, each an array of integer key and double value
 * pairs, read from and written to files with XmlSerializer. DataModeler turns each series except
 * surge into a sorted dictionary and fits a curve to it.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SwtorStatsComputer
{
	/// <summary>
	/// <para>Describes a serializable file of datapoints.</para>
	/// </summary>
	[System.Serializable]
	public class InputData
	{
		[System.Serializable]
		public class DataPoint
		{
			#region Public Fields

			/// <summary>
			/// Keys must be distinct within a series, because DataModeler builds a dictionary from
			/// them.
			/// </summary>
			public int Key;

			public double Value;

			#endregion Public Fields

			#region Public Constructors

			/// <summary>
			/// Parameterless constructor needed by XmlSerializer.
			/// </summary>
			public DataPoint()
			{
			}

			public DataPoint(int key, double value)
			{
				this.Key = key;
				this.Value = value;
			}

			#endregion Public Constructors
		}

		#region Public Fields

		/// <summary>
		/// Each series defaults to a single (0, 0) point, which is too few for FunctionFitter's
		/// quadratic interpolation.
		/// </summary>
		public DataPoint[] statDamage = { new DataPoint(0, 0.0) };
		public DataPoint[] statCrit = { new DataPoint(0, 0.0) };
		public DataPoint[] statHealing = { new DataPoint(0, 0.0) };
		public DataPoint[] powerDamage = { new DataPoint(0, 0.0) };
		public DataPoint[] powerHealing = { new DataPoint(0, 0.0) };
		public DataPoint[] accuracy = { new DataPoint(0, 0.0) };
		public DataPoint[] alacrity = { new DataPoint(0, 0.0) };
		public DataPoint[] critical = { new DataPoint(0, 0.0) };
		public DataPoint[] surge = { new DataPoint(0, 0.0) };
		public DataPoint[] shield = { new DataPoint(0, 0.0) };
		public DataPoint[] absorption = { new DataPoint(0, 0.0) };
		public DataPoint[] defense = { new DataPoint(0, 0.0) };
		public DataPoint[] armor = { new DataPoint(0, 0.0) };

		#endregion Public Fields

		#region Public Constructors

		public InputData()
		{
		}

		#endregion Public Constructors

		#region Public Methods

		public static InputData LoadXml(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(InputData));
			// DTD processing is prohibited and no resolver is set, so the reader fetches no
			// external entities or documents.
			XmlReaderSettings settings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			using (TextReader textReader = File.OpenText(fileName))
			using (XmlReader xmlReader = XmlReader.Create(textReader, settings)) {
				return serializer.Deserialize(xmlReader) as InputData;
			}
		}

		public void SaveXml(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(InputData));
			// Writes indented XML; XmlWriter.Create overwrites an existing file of that name.
			using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings() { Indent = true })) {
				serializer.Serialize(writer, this);
			}
		}

		#endregion Public Methods
	}
}
