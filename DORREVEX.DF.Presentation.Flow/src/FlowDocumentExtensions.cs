/*
 * Builds a FormattedText from a FlowDocument so its content can be measured or drawn with
 * formatting for each run. GetRunsAndParagraphs yields each Run and Paragraph at its closing tag.
 * GetText joins the run text and adds a newline for each paragraph. GetFormattedText walks the
 * same sequence again and keeps a character offset so each run's styling lands on its own span.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace DORREVEX.DF.Presentation.Flow
{
    public static class FlowDocumentExtensions
    {
        public static FormattedText GetFormattedText(this FlowDocument doc)
        {
            if (doc == null)
                throw new System.ArgumentNullException("doc");
            // The document-level font and brush are the base, and the settings for each run below
            // override them on that run's range.
            var formattedText = new FormattedText(GetText(doc), CultureInfo.CurrentCulture, doc.FlowDirection, new Typeface(doc.FontFamily, doc.FontStyle, doc.FontWeight, doc.FontStretch), doc.FontSize, doc.Foreground);
            var pos = 0;
            foreach (var run in GetRunsAndParagraphs(doc))
            {
                var runResult = run as Run;
                if (runResult != null)
                {
                    // The offset advances by the run's length, matching the text GetText appended
                    // for it. For example, runs "ab" and "cde" cover offsets 0–2 and 2–5.
                    var length = runResult.Text.Length;
                    formattedText.SetFontWeight(runResult.FontWeight, pos, length);
                    formattedText.SetFontSize(runResult.FontSize, pos, length);
                    formattedText.SetForegroundBrush(runResult.Foreground, pos, length);
                    formattedText.SetFontFamily(runResult.FontFamily, pos, length);
                    formattedText.SetFontStyle(runResult.FontStyle, pos, length);
                    formattedText.SetFontStretch(runResult.FontStretch, pos, length);
                    formattedText.SetTextDecorations(runResult.TextDecorations, pos, length);
                    pos += length;
                }
                else
                {
                    // GetText appended Environment.NewLine for each paragraph end, so the offset
                    // skips the same number of characters to keep later runs aligned.
                    pos += Environment.NewLine.Length;
                }
            }
            return formattedText;
        }

        static string GetText(FlowDocument doc)
        {
            var text = new StringBuilder();
            foreach (var item in GetRunsAndParagraphs(doc))
            {
                var run = item as Run;
                text.Append(run == null ? Environment.NewLine : run.Text);
            }
            return text.ToString();
        }

        static IEnumerable<TextElement> GetRunsAndParagraphs(FlowDocument doc)
        {
            for (var current = doc.ContentStart; current != null && current.CompareTo(doc.ContentEnd) <= 0; current = current.GetNextContextPosition(LogicalDirection.Forward))
            {
                // Elements are reported at their end tag. A Run inside a Paragraph is therefore
                // yielded before that Paragraph, which puts the newline after the paragraph's
                // text.
                if (current.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd)
                {
                    var run = current.Parent as Run;
                    if (run != null)
                    {
                        yield return run;
                    }
                    else
                    {
                        var paragraph = current.Parent as Paragraph;
                        if (paragraph != null)
                        {
                            yield return paragraph;
                        }
                    }
                }
            }
        }
    }
}
