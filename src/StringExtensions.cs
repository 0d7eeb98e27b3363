/*
 * Shortens strings with an ellipsis, and wraps text to a width by turning spaces into newlines or
 * by hyphenating.
 */
using UnityEngine;
using System.Text;

public static class StringExtensions
{
    public static string ShortenTo( this string stringToShorten, int shortenedLength )
    {
        if( shortenedLength>=stringToShorten.Length )
        {
            return stringToShorten;
        }
        // The result is shortenedLength characters in total: ShortenTo("abcdefghij", 6) gives
        // "abc...".
        return stringToShorten.Substring(0,shortenedLength-3) + "...";
    }

    public static string FitIn( this string stringToFit, int fitLength, bool checkForNewlines = false )
    {
        StringBuilder stringToFitBuilder = new StringBuilder(stringToFit);

        int lastBreakIndex = 0;
        int stringLength = stringToFitBuilder.Length;

        while( stringLength - lastBreakIndex > fitLength )
        {
            bool foundBreak = false;
            int breakIndex = 0;

            if( checkForNewlines )
            {
                // Scans back from the far end of the window for an existing newline, which then
                // becomes the break without any edit.
                for( int i=fitLength+lastBreakIndex; i>lastBreakIndex && !foundBreak; i-- )
                {
                    if( stringToFitBuilder[i]=='\n' )
                    {
                        foundBreak = true;
                        breakIndex = i;
                    }
                }
            }

            // Otherwise the last space in the window becomes a newline: "aaa bbb" with fitLength 5
            // breaks at index 3.
            for( int i=fitLength+lastBreakIndex; i>lastBreakIndex && !foundBreak; i-- )
            {
                if( stringToFitBuilder[i]==' ' )
                {
                    foundBreak = true;
                    stringToFitBuilder[i] = '\n';
                    breakIndex = i;
                }
            }

            if( foundBreak )
            {
                lastBreakIndex = breakIndex;
            }
            else
            {
                // With no break found, a hyphen and newline are inserted and stringLength counts
                // the two added characters.
                stringToFitBuilder.Insert(lastBreakIndex+fitLength-1, "-\n");
                stringLength += 2;
                lastBreakIndex += fitLength;
            }


        }

        return stringToFitBuilder.ToString();
    }
}
