/*
 * Builds a static table that maps each CURLoption to the .NET type its value takes.
 * CurlOptionItemBase.CreateItem looks up an option here and picks an item subclass by the type's
 * Name: Int32, Int64, Boolean, String or StringList. If the type matches none of those names but
 * is an enum, it builds an EnumCurlOptionItem; otherwise it returns null. The table is filled once
 * by the static constructor, before its first use. StringList adds nothing to List<string>, but
 * its own type name gives list-valued options a distinct key in that switch.
 */
using System;
using System.Collections.Generic;

namespace SeasideResearch.LibCurlNet
{
	/// <summary>
	/// A helper class for creating and processing CURLoption items
	/// </summary>
	public class CurlOptionHelper
	{
		#region members
		/// <summary>
		/// Public, static and writable, so any code can change the entries or replace the whole
		/// dictionary. CreateItem reads it with the indexer, so an option that has no entry throws
		/// KeyNotFoundException rather than returning null.
		/// </summary>
		public static Dictionary<CURLoption, Type> OptionTypes;
		#endregion


		#region constructors
		/// <summary>
		/// The runtime runs this once, before OptionTypes is first touched. Each option may be
		/// added only once: a second Add for the same key throws ArgumentException. Thrown here,
		/// that exception surfaces as TypeInitializationException and leaves the class unusable for
		/// the rest of the process.
		/// </summary>
		static CurlOptionHelper()
		/// CurlOptionHelper: static initialize for class
		{
			// initialize a dictionary of type-per-CURLOption
			OptionTypes = new Dictionary<CURLoption, Type>();
			// The order of these Add calls does not affect lookups. For example, CURLOPT_BODY maps
			// to typeof(string), whose Name is "String", so CreateItem returns a
			// StringCurlOptionItem with Type set to string.
			OptionTypes.Add(CURLoption.CURLOPT_BODY				, typeof(string));
			// StringList has Name "StringList", so CreateItem returns a StringListCurlOptionItem.
			// That item's value is a List<string>, which GetStringValue joins with "~@~" and
			// SetStringValue splits on it. For example, "a~@~b" becomes the list ["a","b"].
			OptionTypes.Add(CURLoption.CURLOPT_POSTDATA			, typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_SSH_KNOWNHOSTS	, typeof(string));
			// Boolean entries become BoolCurlOptionItem, whose SetStringValue uses bool.Parse.
			// That accepts "true" or "False" in any letter case and throws FormatException for
			// text such as "1" or "yes".
			OptionTypes.Add(CURLoption.CURLOPT_SSL_SESSIONID_CACHE , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_PROXY , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_AUTOREFERER , typeof(System.Boolean));
			// Int32 entries become IntCurlOptionItem, parsed with Int32.Parse. Text above
			// 2147483647 throws OverflowException.
			OptionTypes.Add(CURLoption.CURLOPT_BUFFERSIZE , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_CAINFO , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_CAPATH , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_CLOSEPOLICY , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_CONNECTTIMEOUT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_COOKIE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_COOKIEFILE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_COOKIEJAR , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_COOKIESESSION , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_CRLF , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_CUSTOMREQUEST , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_TRANSFERTEXT , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_UNRESTRICTED_AUTH , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_UPLOAD , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_URL , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_USERAGENT , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_USERPWD , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_VERBOSE , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_WRITEINFO , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_TIMEOUT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_SSL_VERIFYHOST , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_SSL_VERIFYPEER , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_TCP_NODELAY , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_SSL_CIPHER_LIST , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SSLKEY , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SSLCERTPASSWD , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SSLKEYTYPE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SOURCE_URL , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SOURCE_USERPWD , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SSLCERT , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SSLCERTTYPE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_SSLENGINE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_REFERER , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_RESUME_FROM , typeof(Int32));
			// This option takes Int64, unlike the Int32 entry just above it, so it becomes a
			// LongCurlOptionItem parsed with Int64.Parse. For example, "3000000000" parses here
			// but would overflow in the Int32 item.
			OptionTypes.Add(CURLoption.CURLOPT_RESUME_FROM_LARGE , typeof(Int64));
			OptionTypes.Add(CURLoption.CURLOPT_RANDOM_FILE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_RANGE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_PROXYPORT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_PROXYUSERPWD , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_PUT , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_NETRC_FILE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_NOBODY , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_NOPROGRESS , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_NOSIGNAL , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_PORT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_POST , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_POSTFIELDS , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_POSTFIELDSIZE , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_POSTFIELDSIZE_LARGE , typeof(Int64));
			OptionTypes.Add(CURLoption.CURLOPT_KRB4LEVEL , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_LOW_SPEED_LIMIT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_LOW_SPEED_TIME , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_MAXCONNECTS , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_MAXFILESIZE , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_MAXFILESIZE_LARGE , typeof(Int64));
			OptionTypes.Add(CURLoption.CURLOPT_MAXREDIRS , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_INFILESIZE , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_INFILESIZE_LARGE , typeof(Int64));
			OptionTypes.Add(CURLoption.CURLOPT_INTERFACE , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_HTTPPROXYTUNNEL , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_HTTPGET , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTP_USE_EPRT , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTP_USE_EPSV , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_HEADER , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTP_CREATE_MISSING_DIRS , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTP_RESPONSE_TIMEOUT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_FAILONERROR , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FILETIME , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FOLLOWLOCATION , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FORBID_REUSE , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FRESH_CONNECT , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTP_ACCOUNT , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_FTPAPPEND , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTPLISTONLY , typeof(System.Boolean));
			OptionTypes.Add(CURLoption.CURLOPT_FTPPORT , typeof(string));
			OptionTypes.Add(CURLoption.CURLOPT_DNS_CACHE_TIMEOUT , typeof(Int32));
			OptionTypes.Add(CURLoption.CURLOPT_EGDSOCKET , typeof(string));
			// Like CURLOPT_POSTDATA, these list entries store their values in a single string
			// joined by "~@~". A member that itself contains "~@~" would be split into two members
			// when the string is read back.
			OptionTypes.Add(CURLoption.CURLOPT_HTTP200ALIASES , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_HTTPHEADER , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_POSTQUOTE , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_PREQUOTE , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_QUOTE , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_SOURCE_POSTQUOTE , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_SOURCE_PREQUOTE , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_SOURCE_QUOTE , typeof(StringList));
			OptionTypes.Add(CURLoption.CURLOPT_TELNETOPTIONS , typeof(StringList));
			// Int64 rather than an enum or Boolean, so this option's value is parsed and printed
			// as a plain number by LongCurlOptionItem.
			OptionTypes.Add(CURLoption.CURLOPT_SSLENGINE_DEFAULT , typeof(Int64));
			OptionTypes.Add(CURLoption.CURLOPT_TIMEVALUE , typeof(Int64));
			// From here on, the type names match none of the switch cases in CreateItem. If a type
			// is an enum, the option becomes an EnumCurlOptionItem, whose SetStringValue calls
			// Enum.Parse with this stored type and whose TypeName reports "Enum". A type here that
			// is not an enum makes CreateItem return null.
			OptionTypes.Add(CURLoption.CURLOPT_HTTPAUTH , typeof(CURLhttpAuth));
			OptionTypes.Add(CURLoption.CURLOPT_TIMECONDITION , typeof(CURLtimeCond));
			OptionTypes.Add(CURLoption.CURLOPT_FTPSSLAUTH , typeof(CURLftpAuth));
			OptionTypes.Add(CURLoption.CURLOPT_FTP_SSL , typeof(CURLftpSSL));
			OptionTypes.Add(CURLoption.CURLOPT_HTTP_VERSION , typeof(CURLhttpVersion));
			OptionTypes.Add(CURLoption.CURLOPT_IPRESOLVE , typeof(CURLipResolve));
			OptionTypes.Add(CURLoption.CURLOPT_NETRC , typeof(CURLnetrcOption));
			OptionTypes.Add(CURLoption.CURLOPT_SSLVERSION , typeof(CURLsslVersion));
			// This reuses the enum type given to CURLOPT_HTTPAUTH. Each item created from either
			// option still carries its own Type reference to that enum.
			OptionTypes.Add(CURLoption.CURLOPT_PROXYAUTH , typeof(CURLhttpAuth));
			OptionTypes.Add(CURLoption.CURLOPT_PROXYTYPE , typeof(CURLproxyType));
		}
		#endregion
	}

	//
	// StringList: a class which has the same base as List<string>, used
	// to mark list-valued options in the type dictionary
	//

	public class StringList : List<string>
	{
		/// <summary>
		/// Declaring the constructor adds no behaviour beyond List&lt;string&gt;'s own. Because
		/// StringList is a List&lt;string&gt;, ValueText's "is List&lt;string&gt;" check also
		/// matches StringList instances and joins them with commas.
		/// </summary>
		public StringList() : base()
		/// StringList: default constructor
		{
		}
	}
}
