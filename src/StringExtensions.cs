/*
 * String and number helpers: MiniJSON parsing into typed results, percentage and ordinal text,
 * writing lines to a file, cutting a string at a pattern and hex MD5 hashing.
 */
using System.IO;
using Facebook.MiniJSON;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public static class StringExtensions
{
    public static Dictionary<string, System.Object> DeserializeToDictionary( this string str )
    {
        return str.Deserialize<Dictionary<string, System.Object>>();
    }

    public static T Deserialize<T>( this string str ) where T : class
    {
        // as returns null when the parsed value is not a T, e.g. a JSON array requested as a
        // dictionary.
        return Json.Deserialize( str ) as T;
    }

    public static string PlusPercent( this float value )
    {
        // 1.25f gives 0.25 × 100 rounded to 25, i.e. "+25%".
        return "+" + Mathf.RoundToInt((value - 1f) * 100f) + "%";
    }

    public static string EnglishNumber(this long num)
    {
        if (num == 1)
            return "1st";
        
        if (num == 2)
            return "2nd";
        
        if (num == 3)
            return "3rd";
        
        // Only 1, 2 and 3 get their own suffix; 4 gives "4th".
        return num + "th";
    }

    public static void WriteAllLines( this IEnumerable<string> lines, string filename )
    {
        // This StreamWriter constructor overwrites an existing file; each line, the last included,
        // ends with a newline.
        using( StreamWriter writer = new StreamWriter( filename ) )
        {
            foreach( string line in lines )
            {
                writer.WriteLine( line );
            }
        }
    }

    public static string SubstringFromOccurence( this string str, string pattern )
    {
        int index = str.IndexOf( pattern, System.StringComparison.Ordinal );
        // "ab:cd" with ":" gives ":cd"; no match, or a match at index 0, gives an empty string.
        return index > 0 ? str.Substring( index ) : string.Empty;
    }

    public static string MD5Hash( this string input )
    {
        var md5 = MD5.Create();
        byte[] data = md5.ComputeHash( Encoding.UTF8.GetBytes( input ) );

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data
        // and format each one as a hexadecimal string.
        foreach( byte item in data )
        {
            // MD5 yields 16 bytes, so the result is 32 lowercase hex characters.
            sBuilder.Append( item.ToString( "x2" ) );
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
