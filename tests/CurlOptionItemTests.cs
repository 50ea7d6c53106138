/*
 * Checks the option items without any network. CreateItem must choose the item class from the type
 * that CurlOptionHelper.OptionTypes registers for an option. Values must survive a round trip
 * between two items. An item must hold a literal value or a parameter name, not both at once.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace SeasideResearch.LibCurlNet.Tests
{
    public class CurlOptionItemTests
    {
        [Fact]
        public void CreateItem_GivesTheClassOfEachRegisteredType()
        {
            foreach (KeyValuePair<CURLoption, Type> entry in CurlOptionHelper.OptionTypes)
            {
                // Enums map to EnumCurlOptionItem. Any type name not listed here falls to
                // StringListCurlOptionItem.
                Type expected = entry.Value.IsEnum ? typeof(EnumCurlOptionItem) : entry.Value.Name switch
                {
                    "Int32" => typeof(IntCurlOptionItem),
                    "Int64" => typeof(LongCurlOptionItem),
                    "Boolean" => typeof(BoolCurlOptionItem),
                    "String" => typeof(StringCurlOptionItem),
                    _ => typeof(StringListCurlOptionItem),
                };

                CurlOptionItemBase item = CurlOptionItemBase.CreateItem(entry.Key);

                Assert.IsType(expected, item);
                Assert.Equal(entry.Key, item.Option);
            }
        }

        /// <summary>
        /// 5000000000 is beyond int range, so CURLOPT_RESUME_FROM_LARGE needs the 64-bit item. For
        /// CURLOPT_HTTPHEADER the text form separates entries with ~@~, while ValueText shows them
        /// joined by commas.
        /// </summary>
        [Theory]
        [InlineData(CURLoption.CURLOPT_TIMEOUT, "30", "30")]
        [InlineData(CURLoption.CURLOPT_RESUME_FROM_LARGE, "5000000000", "5000000000")]
        [InlineData(CURLoption.CURLOPT_VERBOSE, "True", "True")]
        [InlineData(CURLoption.CURLOPT_URL, "http://a/", "http://a/")]
        [InlineData(CURLoption.CURLOPT_HTTPHEADER, "a~@~b", "a,b")]
        [InlineData(CURLoption.CURLOPT_PROXYTYPE, "CURLPROXY_SOCKS5", "CURLPROXY_SOCKS5")]
        [InlineData(CURLoption.CURLOPT_HTTP_VERSION, "CURL_HTTP_VERSION_1_1", "CURL_HTTP_VERSION_1_1")]
        public void StringValue_RoundTrips(CURLoption option, string text, string valueText)
        {
            CurlOptionItemBase item = CurlOptionItemBase.CreateItem(option);
            item.SetStringValue(text);

            CurlOptionItemBase copy = CurlOptionItemBase.CreateItem(option);
            // Copying through GetValue and SetValue rather than the text checks that the object
            // value alone rebuilds the same text.
            copy.SetValue(item.GetValue());

            Assert.Equal(text, copy.GetStringValue());
            Assert.Equal(valueText, copy.ValueText);
        }

        [Fact]
        public void Item_HoldsEitherValueOrParameter()
        {
            var item = (IntCurlOptionItem)CurlOptionItemBase.CreateItem(CURLoption.CURLOPT_TIMEOUT);
            // With a parameter name set, ValueText shows the name and reading Value throws,
            // because there is no literal value.
            item.ParameterName = "timeout";
            Assert.Equal("Parameter: timeout", item.ValueText);
            Assert.Throws<ApplicationException>(() => item.Value);

            // Setting a value clears the parameter name. Text that does not parse throws
            // FormatException and leaves the earlier 30 in place.
            item.SetStringValue("30");
            Assert.Null(item.ParameterName);
            Assert.Throws<FormatException>(() => item.SetStringValue("thirty"));
            Assert.Equal(30, item.Value);

            // Clearing HasValue resets the stored value to 0, and the item no longer counts as
            // configured.
            item.HasValue = false;
            Assert.Equal(0, item._value);
            Assert.False(item.IsConfigured);
        }

        [Fact]
        public void EnumItem_RejectsNamesOfOtherEnums()
        {
            CurlOptionItemBase item = CurlOptionItemBase.CreateItem(CURLoption.CURLOPT_PROXYTYPE);

            // CURLAUTH_BASIC belongs to CURLhttpAuth, not CURLproxyType, so parsing fails with
            // ArgumentException and the item stays without a value.
            Assert.Throws<ArgumentException>(() => item.SetStringValue("CURLAUTH_BASIC"));
            Assert.False(item.HasValue);
        }
    }
}
