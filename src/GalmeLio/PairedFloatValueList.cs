/*
 * Keeps an ordered list of PairedFloatValue items and reports each insertion, removal, replacement
 * and clear through ListChanged while marking itself modified. Items learn their owner list in the
 * insert hook or the indexer setter, which lets a property change on an item reach this list's
 * listeners. ImportRawData scans a text file one character at a time with a small state machine,
 * pulls out numbers in plain or exponent form, and appends each two consecutive numbers as one
 * pair.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;

namespace GalmeLio
{
	[Serializable]
	public class PairedFloatValueList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		/// <summary>
		/// Parser states for ImportRawData: outside a number, in the sign, digits and dot before
		/// any exponent, and in the exponent from E or e on.
		/// </summary>
		public enum enum_RawDataTextParsingStatus
		{
			None,
			MainPart,
			ExpPart
		}

		#region Constructors
		public PairedFloatValueList(object parent) : base(parent)
		{
		}
		#endregion


		#region ISerializable&IDeserializationCallback Members overrides

		/// <summary>
		/// Stream layout is the item count, then each item's two floats; DeSerialize reads the same
		/// order back.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, Count);
			for(int i=0;i<Count;i++)
			{
				this[i].Serialize(stream,formatter);
			}
		}

		/// <summary>
		/// Clears first, then adds each item before filling it, so each ItemAdded notification
		/// reports an item still holding zeros.
		/// </summary>
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			int iCount = (int) formatter.Deserialize(stream);
			Clear();
			for(int i=0;i<iCount;i++)
			{
				this.Add(new PairedFloatValue(this));
				this[i].DeSerialize(stream,formatter);
			}
			return true;
		}
		#endregion

		#region List Overrides
		/// <summary>
		/// Runs after any insert through List, as in Add and Insert; setting OwnerList here ties
		/// the item's change events to this list.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			PairedFloatValue pairedFloatValue = value as PairedFloatValue;
			if (pairedFloatValue != null)
				pairedFloatValue.OwnerList = this;
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			MemberModified = true;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			MemberModified = true;
		}

		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
				ListChanged(this, e);
		}


		public int Add(PairedFloatValue pairedFloatValue)
		{
			MemberModified = true;
			return List.Add(pairedFloatValue);
		}

		public bool Contains (PairedFloatValue pairedFloatValue) 
		{
			return List.Contains(pairedFloatValue); 
		}

		public void Remove(PairedFloatValue pairedFloatValue)
		{ 
			List.Remove(pairedFloatValue);
			MemberModified = true;
		}

		/// <summary>
		/// Sends one Reset notification with index -1 rather than one deletion per item.
		/// </summary>
		public void Clear() 
		{
			List.Clear(); 
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			MemberModified = true;
		}

		public void Insert (int index, PairedFloatValue pairedFloatValue) 
		{
			List.Insert(index, pairedFloatValue);
			MemberModified = true;
		}

		public int IndexOf (object value) 
		{
			return List.IndexOf(value); 
		}

		// Indexer representation...
		public PairedFloatValue this [int index]
		{
			get { return (PairedFloatValue)List[index]; }
			set
			{
				// OwnerList is set here because replacing an item does not pass through the insert
				// hook.
				List[index] = value;
				value.OwnerList = this;
				OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
				MemberModified = true;
			}
		}
		#endregion


		#region Public Helper Functions

		public PairedFloatValue NextPairedFloatValue(PairedFloatValue pairedFloatValue)
		{
			int i = IndexOf(pairedFloatValue);
			// An item not in the list gives IndexOf -1, so both helpers return null for it, as
			// they do past either end.
			if (i >=0 && i+1 < this.Count)
				return this[i+1];
			return null;
		}

		public PairedFloatValue PreviousPairedFloatValue(PairedFloatValue pairedFloatValue)
		{
			int i = IndexOf(pairedFloatValue);
			if (i-1 >=0 )
				return this[i-1];
			return null;
		}

		#endregion

		#region IXtraListNotify Members
		public event ListChangedEventHandler ListChanged;
		#endregion


		#region User defined functions

		/// <summary>
		/// Appends to the current list without clearing it. Any character other than a digit, sign,
		/// dot or E ends the number being read, so spaces, tabs, commas or line breaks all separate
		/// values: "1 2\n3 4\n" adds (1, 2) and (3, 4). A number is only emitted when a later
		/// character ends it, so one running to the very end of the text is dropped, as is an
		/// unpaired last value.
		/// </summary>
		public void ImportRawData(string filePathName)
		{
			// Opened read-only with FileShare.Read, and the whole content is read into one string
			// before parsing.
			FileStream inputStream = new FileStream(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read);
			StreamReader streamReader = new StreamReader(inputStream);
			string fileContent;
			bool A_valueFound = false;
			float xValue = 0;

			fileContent = streamReader.ReadToEnd();

			int charIndex = 0;
			enum_RawDataTextParsingStatus parsingStatus = enum_RawDataTextParsingStatus.None;
			string chString = "";
			char ch;
			string floatString="";
			bool mainPartHasSymbol = false;  //allow only 1 + / -
			bool mainPartHasDot = false; //allow only 1 dot symbol
			string expStr = "";
			bool expPartHasSymbol = false;
			bool expPartHasDot = false;
			bool valueStrReady = false;
			string valueStr = "";

			int percent = 0;
			int lastMessagePercent = 0;

			while(charIndex < fileContent.Length)
			{
				ch = fileContent[charIndex];
				chString = ch.ToString();

				if (chString == "+" || chString == "-")
				{
					// A sign can only begin a number, where it becomes the first character of the
					// main part.
					if (parsingStatus == enum_RawDataTextParsingStatus.None)
					{
						parsingStatus = enum_RawDataTextParsingStatus.MainPart;
						floatString += chString;
						mainPartHasSymbol = true;
					}
					else if (parsingStatus == enum_RawDataTextParsingStatus.MainPart)
					{
						if (mainPartHasSymbol == false && mainPartHasDot ==false && floatString == "")
						{
							mainPartHasSymbol = true;
							floatString += chString;
						}
						else
						{
							// A sign after the start of the main part ends the number and drops this
							// sign. "12-3" yields 12, and then 3 is read as a new number.
							if (floatString != "." && floatString != "+"&& floatString != "-")
							{
								valueStr = floatString;
								valueStrReady = true;
							}
							parsingStatus = enum_RawDataTextParsingStatus.None;
							floatString = "";
							mainPartHasSymbol = false;
							mainPartHasDot = false;
						}
					}
					else
					{
						// In the exponent a sign is taken only right after E, while expStr is just
						// "E" or "e"; anywhere else it ends the number.
						if (expPartHasSymbol == false && expPartHasDot ==false && expStr.Length == 1)
						{
							expPartHasSymbol = true;
							expStr += chString;
						}
						else
						{
							// Here and in the other exponent branches the number counts only if
							// the exponent has more than a lone sign or dot, so "2e" or "2e-"
							// before a separator is dropped whole instead of being read as 2.
							if (expStr.Substring(1) != "" && expStr.Substring(1) != "." && expStr.Substring(1) != "+" && expStr.Substring(1) != "-")
							{
								valueStr = floatString+expStr ;
								valueStrReady = true;
							}
							parsingStatus = enum_RawDataTextParsingStatus.None;
							floatString = "";
							mainPartHasSymbol = false;
							mainPartHasDot = false;
						}
					}

				}
				else if (chString == ".")
				{
					if (parsingStatus == enum_RawDataTextParsingStatus.None)
					{
						parsingStatus = enum_RawDataTextParsingStatus.MainPart;
						floatString += chString;
						mainPartHasDot = true;
					}
					else if (parsingStatus == enum_RawDataTextParsingStatus.MainPart)
					{
						// A second dot ends the number and is itself dropped: "1.2.3" yields 1.2
						// and then 3.
						if (mainPartHasDot == false)
						{
							mainPartHasDot = true;
							floatString += chString;
						}
						else
						{
							if (floatString != "." && floatString != "+"&& floatString != "-")
							{
								valueStr = floatString;
								valueStrReady = true;
							}
							parsingStatus = enum_RawDataTextParsingStatus.None;
							floatString = "";
							mainPartHasSymbol = false;
							mainPartHasDot = false;
						}
					}
					else
					{
						if ( expPartHasDot == false)
						{
							expPartHasDot = true;
							expStr += chString;
						}
						else
						{
							if (expStr.Substring(1) != "" && expStr.Substring(1) != "." && expStr.Substring(1) != "+" && expStr.Substring(1) != "-")
							{
								valueStr = floatString+expStr;
								valueStrReady = true;
							}
							parsingStatus = enum_RawDataTextParsingStatus.None;
							floatString = "";
							mainPartHasSymbol = false;
							mainPartHasDot = false;
						}
					}
				}
				else if (chString == "E" || chString == "e")
				{
					if (parsingStatus == enum_RawDataTextParsingStatus.None)
					{
						parsingStatus = enum_RawDataTextParsingStatus.None;
						floatString = "";
						mainPartHasSymbol = false;
						mainPartHasDot = false;
					}
					else if (parsingStatus == enum_RawDataTextParsingStatus.MainPart)
					{
						// E opens an exponent only after a main part that is more than a lone sign
						// or dot; otherwise the partial number is discarded.
						if (floatString != "." && floatString != "+"&& floatString != "-")
						{
							parsingStatus = enum_RawDataTextParsingStatus.ExpPart;
							expStr = chString;
							expPartHasSymbol = false;
							expPartHasDot =false;
						}
						else
						{
							parsingStatus = enum_RawDataTextParsingStatus.None;
							floatString = "";
							mainPartHasSymbol = false;
							mainPartHasDot = false;
						}
					}
					else  //parsingStatus == enum_RawDataTextParsingStatus.ExpPart
					{
						// A second E ends the number at the first exponent: "1e5e" yields 100000.
						if (expStr.Substring(1) != "" && expStr.Substring(1) != "." && expStr.Substring(1) != "+" && expStr.Substring(1) != "-")
						{
							valueStr = floatString+expStr;
							valueStrReady = true;
						}
						parsingStatus = enum_RawDataTextParsingStatus.None;
						floatString = "";
						mainPartHasSymbol = false;
						mainPartHasDot = false;
					}
				}
				else if (char.IsDigit(ch))
				{
					if (parsingStatus == enum_RawDataTextParsingStatus.None)
					{
						parsingStatus = enum_RawDataTextParsingStatus.MainPart;
						floatString += chString;
					}
					else if (parsingStatus == enum_RawDataTextParsingStatus.MainPart)
					{
						floatString += chString;
					}
					else  //parsingStatus == enum_RawDataTextParsingStatus.ExpPart
					{
						expStr += chString;
					}
				}
				else	//other chars
				{
					if (parsingStatus == enum_RawDataTextParsingStatus.None)
					{
						parsingStatus = enum_RawDataTextParsingStatus.None;
						floatString = "";
						mainPartHasSymbol = false;
						mainPartHasDot = false;
					}
					else if (parsingStatus == enum_RawDataTextParsingStatus.MainPart)
					{
						// A separator ends the main part; a lone sign or dot is discarded, not
						// read as a number.
						if (floatString != "." && floatString != "+"&& floatString != "-")
						{
							valueStr = floatString;
							valueStrReady = true;
						}
						parsingStatus = enum_RawDataTextParsingStatus.None;
						floatString = "";
						mainPartHasSymbol = false;
						mainPartHasDot = false;
					}
					else  //parsingStatus == enum_RawDataTextParsingStatus.ExpPart
					{
						if (expStr.Substring(1) != "" && expStr.Substring(1) != "." && expStr.Substring(1) != "+" && expStr.Substring(1) != "-")
						{
							valueStr = floatString+expStr;
							valueStrReady = true;
						}
						parsingStatus = enum_RawDataTextParsingStatus.None;
						floatString = "";
						mainPartHasSymbol = false;
						mainPartHasDot = false;
					}
				}

				if (valueStrReady)
				{
					// The text only ever holds a dot as decimal separator, so it is read with the
					// invariant culture whatever the current one.
					float result = (float)Convert.ToDouble(valueStr, System.Globalization.CultureInfo.InvariantCulture);
					
					// Values alternate between the two members of a pair; A_valueFound tells
					// whether a first value is waiting in xValue.
					if (A_valueFound == false)
					{
						xValue = result;
						A_valueFound = true;
					}
					else
					{
						PairedFloatValue newPairedFloatValue = new PairedFloatValue(this,xValue, result);
						this.Add(newPairedFloatValue);
						A_valueFound = false;

						//report percent
						percent = (int)Math.Round(((float)charIndex/(float)fileContent.Length)*100);
						// Progress is measured by characters scanned, and lastMessagePercent lets
						// each 10% step register once, such as 30 when charIndex/length rounds to
						// 30%.
						if (lastMessagePercent != percent && percent >= 10 && percent/10*10 == percent)
						{
							string percentRemain = "Percent Remained: "+(100-percent).ToString();
							lastMessagePercent = percent;
						}

					}
					
					valueStr = "";
					valueStrReady = false;
				}
				
				charIndex ++;
			}

			streamReader.Close();			
			inputStream.Close();	
		}



		#endregion

	}

}
