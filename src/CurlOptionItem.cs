using System;
using System.Collections.Generic;
using System.Linq;

namespace SeasideResearch.LibCurlNet
{
	/// <summary>
	/// A base CurlOptionItem which is used by the CURLConfig class
	/// 
	/// This is the template for the CurlOptionItem<type> classes
	/// Each item can contain either a value or a parameter
	/// </summary>

	public abstract class CurlOptionItemBase
	{
		// members

		/// _hasValue: true if config value exists, false if parameter exists
		protected bool _hasValue;

		// abstracted methods that must be overloaded by the derived classes
		public abstract object GetValue();
		public abstract void SetValue(object value);
		protected abstract void Clear();
		public abstract void SetStringValue(string stringValue);
		public abstract string GetStringValue();


		// staic method that creates a proper instance
		// of sub-item of the CurlOptionItemBase class

		public static CurlOptionItemBase CreateItem(CURLoption option)
		{
			// Throws KeyNotFoundException when the option has no entry in OptionTypes.
			Type t = CurlOptionHelper.OptionTypes[option];

			// Matching goes by the short type name, so any type named "Int32", "String" and so on
			// in another namespace would match these cases as well.
			switch( t.Name )
			{
				case "Int32"		: return new IntCurlOptionItem() { Option = option, Type=t};
				case "Int64"  		: return new LongCurlOptionItem() { Option = option, Type=t};
				case "Boolean"  	: return new BoolCurlOptionItem() { Option = option, Type=t};
				case "String"  		: return new StringCurlOptionItem() { Option = option, Type=t};
				// The item is typed as List<string>, not StringList, so a plain List<string> may
				// be stored.
				case "StringList"  	: return new StringListCurlOptionItem() { Option = option, Type=t};
			}

			// enum is a special case
			if (t.IsEnum)
				return new EnumCurlOptionItem() { Option = option, Type=t};

			// no matching item type
			return null;
		}


		/// <summary>
		/// Name (string format of CURLoption without "CURLOPT_" prefix
		/// </summary>

		public string Name
		{
			// Example: CURLOPT_SSL_VERIFYPEER gives "ssl_verifypeer".
			get { return this.Option.ToString().Replace("CURLOPT_","").ToLower(); }
		}

		/// <summary>
		/// ValueText -- simplifies ToString magic for list, etc
		/// </summary>

		public string ValueText
		{
			get { 
				// A parameter name takes precedence over any stored value in the display text.
				if (!String.IsNullOrEmpty(this.ParameterName))
					return String.Format("Parameter: {0}", this.ParameterName);

				if (!this.HasValue)
					return "";

				object o = this.GetValue();
				// Display text joins list elements with a comma, unlike the "~@~" separator used
				// by GetStringValue, so this text cannot be split back reliably.
				if (o is List<string>)
					return String.Join(",",((List<string>)o));

				return (o==null) ? "(null)" : o.ToString();
			}
		}

		/// <summary>
		/// Option (a CURLoption)
		/// </summary>

		public CURLoption Option { get; set; }

		/// <summary>
		/// Type (convience member)
		/// </summary>

		public Type Type { get; set; }

		/// <summary>
		/// ParameterName
		/// </summary>

		public string ParameterName { get; set; }

		/// <summary>
		/// HasValue (boolean)
		/// </summary>

		public bool HasValue 
		{
			get => this._hasValue; 
			set { 
				// Clearing happens only on a true-to-false change; setting false when already
				// false leaves the fields untouched.
				if (this._hasValue != value)
				{
					this._hasValue = value;
					if (!value)
						this.Clear();
				}
			}
		}

		/// <summary>
		/// TypeName (convience member)
		/// </summary>

		public string TypeName
		{
			get { 
				if (this.Type.IsEnum)
					return "Enum";
				return this.Type.Name; 
			}
		}


		/// <summary>
		/// IsConfigured property: ParameterName has text or has a value has been set
		/// </summary>

		public bool IsConfigured 
		{
			get { 
				return !String.IsNullOrEmpty(this.ParameterName) || this.HasValue;
			}
		}
	}


	//
	// generic CurlOptionItem class
	//

	public abstract class CurlOptionItem<T> : CurlOptionItemBase
	{
		// member variable - actually holds the value

		public T _value;

		/// <summary>
		/// SetValue for any subclass
		/// </summary>
		/// 
		/// <param name="value">any derived type value</param>

		public override void SetValue(Object value)
		{		
			// Throws InvalidCastException if value is not a T, and NullReferenceException when
			// null is passed for a value-type T.
			this.Value = (T)value;
		}

		/// <summary>
		/// Clear -- clears and resets value HasValue flag
		/// </summary>

		protected override void Clear()
		{
			// Resets the field directly; it must not go through the HasValue setter, which calls
			// Clear again.
			this._value = default(T);
			this._hasValue = false;
		}

		/// <summary>
		/// Value: a property which encapsulates true value
		/// </summary>

		public T Value
		{
			get {
				// Reading an item with no value throws, so callers should check HasValue first;
				// this affects GetValue and every GetStringValue.
				if (!this.HasValue)
					throw new System.ApplicationException("CurlOptionItem.Value: has no value");

				return _value;
			}

			set {
				this._value = value;
				// Setting a value drops any parameter name, so an item holds either a value or a
				// parameter, never both.
				this.ParameterName = null;
				// Set last, so an exception in the lines above leaves HasValue unchanged.
				this.HasValue = true;
			}
		}

		/// <summary>
		/// GetValue: get the value of the subclass
		/// </summary>

		public override Object GetValue()
		{
			return this.Value;
		}
	}
	
	// 
	// Boolean subclass
	//

	public class BoolCurlOptionItem : CurlOptionItem<Boolean>
	{
		/// <summary>
		/// GetStringValue returns the value as text
		/// </summary>

		public override String GetStringValue()
		{
			return this.Value.ToString();
		}

		/// <summary>
		/// SetStringValue parses the text into the value
		/// </summary>
		/// <param name="stringValue"></param>

		public override void SetStringValue(String stringValue)
		{
			// Accepts only "True" or "False", with case ignored and surrounding whitespace
			// allowed; any other text throws FormatException and leaves the value unchanged.
			this.Value = bool.Parse(stringValue);
		}
	}

	// 
	// int subclass
	//

	public class IntCurlOptionItem : CurlOptionItem<Int32>
	{
		/// <summary>
		/// GetStringValue returns the value as text
		/// </summary>

		public override String GetStringValue()
		{
			return this.Value.ToString();
		}

		/// <summary>
		/// SetStringValue parses the text into the value
		/// </summary>
		/// <param name="stringValue"></param>

		public override void SetStringValue(String stringValue)
		{
			// Uses the current culture and throws FormatException or OverflowException on bad or
			// out-of-range text.
			this.Value = Int32.Parse(stringValue);
		}
	}

	// 
	// long subclass
	//

	public class LongCurlOptionItem : CurlOptionItem<Int64>
	{
		/// <summary>
		/// GetStringValue returns the value as text
		/// </summary>

		public override String GetStringValue()
		{
			return this.Value.ToString();
		}

		/// <summary>
		/// SetStringValue parses the text into the value
		/// </summary>
		/// <param name="stringValue"></param>

		public override void SetStringValue(String stringValue)
		{
			this.Value = Int64.Parse(stringValue);
		}
	}
	
	// 
	// String subclass
	//

	public class StringCurlOptionItem : CurlOptionItem<String>
	{
		/// <summary>
		/// GetStringValue returns the value
		/// </summary>

		public override String GetStringValue()
		{
			return this.Value;
		}

		/// <summary>
		/// SetStringValue stores the text as the value
		/// </summary>
		/// <param name="stringValue"></param>

		public override void SetStringValue(String stringValue)
		{
			this.Value = stringValue;
		}
	}


	//
	// class StringListCurlClassItem
	//

	public class StringListCurlOptionItem : CurlOptionItem<List<string>>
	{
		/// <summary>
		/// GetStringValue for this class returns ~@~ separated list
		/// </summary>

		public override String GetStringValue()
		{
			// Value throws before this check when no value is set, so null is returned only when a
			// null list was stored.
			if (this.Value==null)
				return null;

			// Example: ["a","b"] gives "a~@~b". An element that itself contains "~@~" splits into
			// extra elements when read back.
			return String.Join("~@~",this.Value);
		}

		/// <summary>
		/// SetStringValue splits a ~@~ separated list into the value
		/// </summary>
		/// <param name="stringValue"></param>

		public override void SetStringValue(String stringValue)
		{
			// A null string gives an empty list, which still counts as a value. An empty string
			// gives a list holding one empty element.
			if (stringValue==null)
				Value = new List<String>();
			else
				Value = new List<String>(stringValue.Split(new string[]{"~@~"}, StringSplitOptions.None));
		}
	}

	// 
	// enum subclass
	//

	public class EnumCurlOptionItem : CurlOptionItem<Enum>
	{
		/// <summary>
		/// GetStringValue for this class 
		/// </summary>

		public override String GetStringValue()
		{
			if (this.Value==null)
				return null;
			
			return this.Value.ToString();
		}

		/// <summary>
		/// SetStringValue
		/// </summary>
		/// 
		/// <param name="stringValue"></param>

		public override void SetStringValue(String stringValue)
		{
			// stuff the value
			
			this.Value = Enum.Parse(this.Type, stringValue) as Enum;
		}
	}
}
