/*
 * Holds one block of text in one or more variants. parseHighlights strips each variant of its
 * inline markup, leaving plain text plus a list of Highlight runs (font, color, offset, carriage
 * return, line break) indexed into that text. getLines wraps the current variant to the section
 * width and honours forced breaks; the line properties redo this wrapping on every read. Progress
 * counts revealed characters, and draw lays out the revealed lines, splits highlights at line
 * starts and draws plain and highlighted segments in turn. Changing the variant clamps the index
 * and reveals the whole text.
 */
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LORDELOR.managers.gui.textbox
{
    public class TextSection
    {
        /// <summary>
        /// Usable width for wrapping and centering, already reduced by the left padding in init.
        /// </summary>
        private int _sectionWidth;

        public int SectionPaddingTop;
        public int SectionPaddingLeft;
        public Color ForegroundColor;
        public SpriteFont Font;
        private int _progress;
        public int LineSpacing;
        /// <summary>
        /// One highlight list per variant, parallel to variants: entry i holds the runs parsed from
        /// variant i.
        /// </summary>
        public List<Highlight>[] VariantHighlights;
        public bool WrapWords;
        public bool Centered;

        /// <summary>
        /// Each entry is text with its markup already removed; entry 0 is the main text given to
        /// init.
        /// </summary>
        private string[] variants;
        private int _variantIndex;

        private int id;

        /// <summary>
        /// Example: padding 4, three lines, line height 20 and spacing 2 give 4 + 3 * 22 = 70.
        /// </summary>
        public int SectionHeight { get { return SectionPaddingTop + TrueLineCount * (LineHeight + LineSpacing); } }
        public int SectionWidth { get { return _sectionWidth; } }
        /// <summary>
        /// The setter overwrites the stored text of the current variant, not just the revealed
        /// part.
        /// </summary>
        public string CurrentProgressText { get { return Progress == 0 ? "" : TrueText.Substring(0, Progress); } set { TrueText = value; } }
        public string TrueText { get { return variants[VariantIndex]; } set { variants[VariantIndex] = value; } }
        public int TrueTextLength { get { return TrueText.Length; } }
        public int TrueLineCount { get { return TrueLines.Count; } }
        public List<string> TrueLines { get { return getLines(TrueText, true); } }
        public List<string> FormattedLines { get { return getLines(variants[VariantIndex], true); } }
        public List<string> NonTrimmedTrueLines { get { return getLines(TrueText, false); } }
        /// <summary>
        /// Takes whole wrapped lines while Progress covers them, then the revealed start of the
        /// first line it does not cover. Example: lines "Hello " and "world" with Progress 8 yield
        /// "Hello " and "wo".
        /// </summary>
        public List<string> CurrentProgressLines
        {
            get
            {
                List<string> lines = new List<string>();
                List<string> currentTextLines = TrueLines;
                int textCounter = Progress;
                foreach (string line in TrueLines)
                {
                    if (textCounter < line.Length)
                    {
                        lines.Add(line.Substring(0, textCounter).TrimStart());
                        break;
                    }
                    else
                    {
                        textCounter -= line.Length;
                        lines.Add(line);
                    }
                }
                return lines;
            }
        }
        /// <summary>
        /// The value passes through Util.forceInt with bounds 0 and the current variant's length.
        /// </summary>
        public int Progress { get { return _progress; } set { _progress = Util.forceInt(value, 0, TrueTextLength); } }
        /// <summary>
        /// Height of the whole current text as measured in the section font; it serves as the
        /// height of every line.
        /// </summary>
        public int LineHeight { get { return (int)Font.MeasureString(TrueText).Y; } }
        public float LastLineWidth { get { return Font.MeasureString(TrueLines.Last() + " ").X; } }
        public List<Highlight> Highlights { get { return VariantHighlights[VariantIndex]; } }
        public int VariantCount { get { return variants != null ? variants.Length : 0; } }
        /// <summary>
        /// Out-of-range indices are clamped: with three variants, -1 becomes 0 and 5 becomes 2. Any
        /// assignment also reveals the full text of the chosen variant.
        /// </summary>
        public int VariantIndex { get { return _variantIndex; } set { _variantIndex = value < 0 ? 0 : (value >= variants.Length ? variants.Length - 1 : value); setFullyProgressed(); } }
        public int Id { get { return id; } }

        public TextSection(string text, Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft, int lineSpacing, bool fullyProgressed, bool wrapWords, bool centered)
        {
            init(text, foregroundColor, font, sectionWidth, sectionPaddingTop, sectionPaddingLeft, lineSpacing, fullyProgressed, wrapWords, centered, null, 0, -1);
        }

        public TextSection(string text, Color foregroundColor, SpriteFont font, int sectionWidth)
        {
            init(text, foregroundColor, font, sectionWidth, 0, 0, 0, true, true, false, null, 0, -1);
        }

        public TextSection(string text, Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft)
        {
            init(text, foregroundColor, font, sectionWidth, sectionPaddingTop, sectionPaddingLeft, 0, true, true, false, null, 0, -1);
        }

        /// <summary>
        /// init recreates empty highlight lists and parses the stored, already stripped variants
        /// again, so the lists saved here are put back afterwards. The variant index and id are
        /// kept.
        /// </summary>
        public void applyConfiguration(TextConfiguration config)
        {
            List<Highlight>[] highlights = VariantHighlights;
            init(variants[0], config.ForegroundColor, config.Font, config.SectionWidth, config.SectionPaddingTop, config.SectionPaddingLeft, config.LineSpacing, config.FullyProgressed, config.WrapWords, config.Centered, variants.Skip(1).ToArray(), _variantIndex, id);
            VariantHighlights = highlights;
        }

        private void init(string text, Color foregroundColor, SpriteFont font, int sectionWidth, int sectionPaddingTop, int sectionPaddingLeft, int lineSpacing, bool fullyProgressed, bool wrapWords, bool centered, string[] vars, int startVariant, int id)
        {
            this.id = id;
            _variantIndex = startVariant;
            // The main text comes first, followed by any extra variants, so two extra variants
            // give three entries.
            variants = new string[1 + (vars == null ? 0 : vars.Length)];
            variants[0] = text;
            for (int i = 1; i < variants.Length; i++)
                variants[i] = vars[i - 1];
            
            VariantHighlights = new List<Highlight>[variants.Length];
            for (int i = 0; i < variants.Length; i++)
                VariantHighlights[i] = new List<Highlight>();
            
            // Font and color must be set before parsing, because each highlight starts from the
            // section font and color for any property its tag leaves unset.
            ForegroundColor = foregroundColor;
            Font = font;

            for (int i = 0; i < variants.Length; i++)
                variants[i] = parseHighlights(i, variants[i]);
            CurrentProgressText = variants[_variantIndex];
            // Example: width 300 with left padding 10 leaves 290 for wrapping and centering.
            _sectionWidth = sectionWidth - sectionPaddingLeft;
            SectionPaddingTop = sectionPaddingTop;
            SectionPaddingLeft = sectionPaddingLeft;
            LineSpacing = lineSpacing;

            // Progress is set after parsing, so its bound uses the stripped length.
            if (fullyProgressed)
                setFullyProgressed();
            else
                Progress = 0;

            WrapWords = wrapWords;
            Centered = centered;
        }

        /// <summary>
        /// Scans the text once as a state machine. "[ops]" opens a run, and the characters after it
        /// count toward the run's length. The next '[' closes the run and records a Highlight at
        /// the run's position in the stripped result. A following "/]" is skipped, while any other
        /// character opens the next run. Example: "ab[color=255,0,0]cd[/]ef" becomes "abcdef" with
        /// one red highlight at index 2, length 2.
        /// </summary>
        private string parseHighlights(int varIndex, string text)
        {
            string result = "";
            // The appended [/] closes a run still open at the end, so its highlight is recorded.
            // When no run is open, it is consumed as an empty tag and adds no text.
            text += "[/]";

            string standard = "none";
            string opening_start = "opening_start";
            string closing_start = "closing_start";
            string closing_wait = "closing_wait";
            string closing_ignore = "closing_ignore";

            string operation = "";
            int highlightChangeStart = 0;
            int highlightChangeLength = 0;

            // resultIndex counts characters written to result, so highlight indices refer to the
            // stripped text.
            int resultIndex = 0;

            string state = standard;
            bool ignore_next_letter = false;
            for (int i = 0; i < text.Length; i++)
            {
                char letter = text.ElementAt(i);

                // A backslash-escaped character inside a tag becomes part of the operation text.
                // Anywhere else it is copied to the result and, inside a run, counts toward the
                // run's length.
                if (ignore_next_letter)
                {
                    ignore_next_letter = false;
                    if (state == opening_start)
                    {
                        operation += letter;
                        continue;
                    }
                    result += letter;
                    if (state == closing_start)
                        highlightChangeLength++;
                    resultIndex++;
                    continue;
                }

                // A '[' inside a run ends it: the collected operations are applied over the
                // section defaults and the Highlight is stored.
                if ((state == closing_start) && (letter == '['))
                {
                    state = closing_wait;
                    SpriteFont tempFont = Font;
                    Color tempColor = ForegroundColor;
                    Vector2 tempOffset = Vector2.Zero;
                    bool tempCarriageReturn = false;
                    bool tempLineBreak = false;

                    // Operations are separated by ';'. A bare name sets a flag (cr or br),
                    // name=value sets font, color or offset, and unknown names are ignored.
                    string[] operations = operation.Split(';');
                    foreach (string operat in operations)
                    {
                        string[] nameValue = operat.Split('=');
                        if (nameValue.Length == 1)
                        {
                            string name = nameValue[0];
                            switch (name)
                            {
                                case "cr":
                                    {
                                        tempCarriageReturn = true;
                                        break;
                                    }
                                case "br":
                                    {
                                        tempLineBreak = true;
                                        break;
                                    }
                            }
                        }
                        else if (nameValue.Length >= 2)
                        {
                            string name = nameValue[0];
                            string value = nameValue[1];

                            switch (name)
                            {
                                case "font":
                                    {
                                        tempFont = Manager2D.DrawManager.Fonts.getByName(value);
                                        break;
                                    }
                                case "color":
                                    {
                                        // Three components give an opaque color and four include
                                        // alpha; a component that is not a number logs a warning
                                        // and falls back to white.
                                        string[] colors = value.Split(',');
                                        try
                                        {
                                            if (colors.Length >= 4)
                                                tempColor = new Color(Convert.ToInt16(colors[0]), Convert.ToInt16(colors[1]), Convert.ToInt16(colors[2]), Convert.ToInt16(colors[3]));
                                            else if (colors.Length >= 3)
                                                tempColor = new Color(Convert.ToInt16(colors[0]), Convert.ToInt16(colors[1]), Convert.ToInt16(colors[2]));
                                        }
                                        catch (FormatException e)
                                        {
                                            Manager2D.DebugManager.logger.addLineToLog(managers.debug.Logger.Level.WARNING, e.Message + ": Parsing error respective color command of text \"" + text + "\".");
                                            tempColor = Color.White;
                                        }
                                        break;
                                    }
                                case "offset":
                                    {
                                        // Two comma-separated numbers give the pixel shift added
                                        // to the run's draw position; fewer than two leave it at
                                        // zero.
                                        string[] offset = value.Split(',');
                                        try
                                        {
                                            if (offset.Length >= 2)
                                                tempOffset = new Vector2((float)Convert.ToDouble(offset[0]), (float)Convert.ToDouble(offset[1]));
                                        }
                                        catch (FormatException e)
                                        {
                                            Manager2D.DebugManager.logger.addLineToLog(managers.debug.Logger.Level.WARNING, e.Message + ": Parsing error respective offset command of text \"" + text + "\".");
                                            tempOffset = Vector2.Zero;
                                        }
                                        break;
                                    }
                            }
                        }
                    }

                    VariantHighlights[varIndex].Add(new Highlight(tempFont, tempColor, highlightChangeStart, highlightChangeLength, tempOffset, tempCarriageReturn, tempLineBreak));
                    continue;
                }

                // After a run closes, '/' and then ']' complete the [/] closer and return to plain
                // text.
                if ((state == closing_wait) && (letter == '/'))
                {
                    state = closing_ignore;
                    continue;
                }

                if ((state == closing_ignore) && (letter == ']'))
                {
                    state = standard;
                    continue;
                }

                if (letter == '\\')
                {
                    ignore_next_letter = true;
                    continue;
                }

                // Opens a run either at a '[' in plain text, or right after a run closed with
                // anything but '/'. In the second case that character becomes the first one of the
                // new operation, so "[a]x[b]y" needs no [/] between the runs.
                if ((state == standard) && (letter == '[') || (state == closing_wait))
                {
                    operation = "";
                    if (state == closing_wait)
                    {
                        operation += letter;
                    }
                    highlightChangeStart = resultIndex;
                    highlightChangeLength = 0;
                    state = opening_start;
                    continue;
                }

                if ((state == opening_start) && (letter == ']'))
                {
                    state = closing_start;
                    continue;
                }

                if (state == opening_start)
                {
                    operation += letter;
                    continue;
                }

                if (state == closing_start)
                {
                    result += letter;
                    highlightChangeLength++;
                    resultIndex++;
                    continue;
                }

                if (state == standard)
                {
                    result += letter;
                    resultIndex++;
                    continue;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Wraps text into lines no wider than SectionWidth by appending one character at a time
        /// and measuring. A LineBreak highlight whose Index equals the running character position
        /// forces a break before that character. When trimmed is set, leading whitespace is removed
        /// from the text and from each line.
        /// </summary>
        private List<string> getLines(string text, bool trimmed)
        {
            List<string> lines = new List<string>();
            string current_text = trimmed ? text.TrimStart() : text;

            List<Highlight> curHighlights = VariantHighlights[VariantIndex];
            List<int> lineBreakIndices = new List<int>();
            foreach (Highlight highlight in curHighlights)
                if (highlight.LineBreak)
                    lineBreakIndices.Add(highlight.Index);
            
            // Berechnen von Zeilenumbrüchen
            string tempLine = "";
            string last = "";
            // Position of the character just appended, counted from the start of the possibly
            // trimmed text.
            int lines_index = 0;
            while (current_text.Length > 0)
            {
                tempLine += current_text.First();
                current_text = current_text.Substring(1);
                
                bool forceNewline = false;
                if (lineBreakIndices.Contains(lines_index))
                {
                    forceNewline = true;
                    lineBreakIndices.Remove(lines_index);
                }
                
                // On overflow, word wrapping is tried only if the line with its spaces removed
                // still fits. Otherwise, and on every forced break, the text before the newest
                // character becomes a line and that character starts the next one.
                if ((Font.MeasureString(tempLine).X > SectionWidth) || forceNewline)
                {
                    // Wörter eventuell umbrechen
                    if (WrapWords && !forceNewline && (Font.MeasureString(Regex.Replace(tempLine, " ", "")).X <= SectionWidth))
                    {
                        // Trims back to the last space: "hello wor" yields the line "hello " and
                        // carries " wor" on, which trimming strips of its leading space.
                        string temp = tempLine;
                        string exceed_temp = tempLine.Last().ToString();

                        while (temp.Length > 0 && temp.Last() != ' ')
                        {
                            temp = temp.Substring(0, temp.Length - 1);
                            if (temp.Length > 0)
                            {
                                exceed_temp = temp.Last() + exceed_temp;
                            }
                        }

                        lines.Add(trimmed ? temp.TrimStart() : temp);
                        tempLine = exceed_temp;
                    }
                    else
                    {
                        // last holds the line as it was before the newest character, so the
                        // overflowing character starts the new line.
                        lines.Add(trimmed ? last.TrimStart() : last);
                        tempLine = tempLine.Last().ToString();
                    }
                }
                last = tempLine;
                lines_index++;
            }

            // The remainder after the final break becomes the last line.
            if (last.Length > 0)
                lines.Add(trimmed ? last.TrimStart() : last);

            return lines;
            
        }

        public void setFullyProgressed()
        {
            Progress = TrueTextLength;
        }

        /// <summary>
        /// Draws the revealed lines from top to bottom. Highlights are first shortened where they
        /// overlap and split at line starts. Each line is then drawn in segments: plain text up to
        /// the next highlight, the highlighted text in its own font, color and offset, and plain
        /// text after it. x advances by each measured width plus Font.Spacing.
        /// </summary>
        public void draw(GameTime gameTime, Vector2 position, int layer)
        {
            int lineHeight = LineHeight;
            List<string> currentTextLines = CurrentProgressLines;

            float x_offset = (float)SectionPaddingLeft;
            float y_offset = (float)SectionPaddingTop;
            
            // Characters already drawn across lines and segments, compared against highlight
            // indices to find where each segment starts.
            int textCounter = 0;

            // Start of each wrapped line in the lines joined end to end: "Hello " and "world" give
            // 0 and 6.
            List<string> lines = TrueLines;
            List<int> lineIndices = new List<int>();
            int temp_counter = 0;
            foreach (string line in lines)
            {
                lineIndices.Add(temp_counter);
                temp_counter += line.Length;
            }

            Highlights.Sort(Highlight.compareByIndex);

            // A highlight reaching past the next one's start is shortened: index 2, length 5
            // followed by index 4 loses 2 + 5 - 4 + 1 = 4 and keeps length 1. The change is
            // written into the stored highlight.
            for (int i = 0; i < Highlights.Count - 1; i++)
            {
                if (Highlights[i].Index + Highlights[i].Length > Highlights[i + 1].Index)
                {
                    Highlights[i].Length -= Highlights[i].Index + Highlights[i].Length - Highlights[i + 1].Index + 1;
                    if (Highlights[i].Length < 0)
                        Highlights[i].Length = 0;
                }
            }

            List<Highlight> formattingHighlights = new List<Highlight>();
            foreach (var highlight in Highlights)
            {
                if (lineIndices.Count == 0)
                {
                    formattingHighlights.Add(highlight);
                }
                else
                {
                    // Ends as the number of remaining line starts at or before the highlight,
                    // which is the index of the next line start after it.
                    int currentLineIdx = 0;
                    for (int i = 0; i < lineIndices.Count; i++)
                    {
                        if (highlight.Index >= lineIndices.ElementAt(i))
                        {
                            currentLineIdx = i + 1;
                        }
                        else
                        {
                            break;
                        }
                    }

                    Highlight workingHighlight = highlight;

                    // A highlight crossing line starts is cut into one piece per line: with starts
                    // 0 and 6, index 4 length 5 becomes (4, 2) and (6, 3).
                    while (currentLineIdx < lineIndices.Count &&
                           workingHighlight.Index + workingHighlight.Length > lineIndices.ElementAt(currentLineIdx))
                    {
                        Highlight first = workingHighlight.clone();
                        Highlight second = workingHighlight.clone();
                        second.Length = workingHighlight.Index + workingHighlight.Length -
                                        lineIndices.ElementAt(currentLineIdx);
                        second.Index = lineIndices.ElementAt(currentLineIdx);
                        first.Length = workingHighlight.Length - second.Length;

                        formattingHighlights.Add(first);

                        workingHighlight = second;
                        currentLineIdx++;
                    }

                    formattingHighlights.Add(workingHighlight);

                    // Line starts before this highlight are dropped, so the search for the next
                    // highlight begins further on.
                    while (lineIndices.Count > 0 && highlight.Index > lineIndices.First()) { lineIndices.RemoveAt(0); }
                }
            }

            foreach (string singleLine in currentTextLines)
            {
                x_offset = (float)SectionPaddingLeft;

                // With no highlights left, the line is drawn whole. Centering shifts it by half
                // the free width: width 290 and a 90-pixel line give 100.
                if (formattingHighlights.Count == 0)
                {
                    float centeredOffset = Centered ? SectionWidth / 2f - Font.MeasureString(singleLine).X / 2f : 0f;

                    drawPart(Font, singleLine, new Vector2(position.X + x_offset + centeredOffset, position.Y + y_offset), ForegroundColor, lineHeight, layer);
                    y_offset += lineHeight + LineSpacing;

                    continue;
                }
                else if (textCounter + singleLine.Length < formattingHighlights.First().Index)
                {
                    float centeredOffset = Centered ? SectionWidth / 2f - Font.MeasureString(singleLine).X / 2f : 0f;
                    drawPart(Font, singleLine, new Vector2(position.X + x_offset + centeredOffset, position.Y + y_offset), ForegroundColor, lineHeight, layer);
                    y_offset += lineHeight + LineSpacing;
                    textCounter += singleLine.Length;
                    continue;
                }

                // currentTextCounter is the line's start position; overallWidthOfOriginalLine is
                // how far the line has been consumed and moves past each drawn highlight.
                int currentTextCounter = textCounter;
                float combinedXOffset = x_offset;
                int overallWidthOfOriginalLine = currentTextCounter;

                float centeredXOffset = Centered ? SectionWidth / 2f - Font.MeasureString(singleLine).X / 2f : 0f;

                while (formattingHighlights.Count > 0 && currentTextCounter + singleLine.Length > formattingHighlights.First().Index)
                {
                    // Plain text between the consumed position and the highlight start is drawn
                    // first, in the section font and color.
                    int size_firstPart = formattingHighlights.First().Index - overallWidthOfOriginalLine;

                    if (size_firstPart > 0)
                    {
                        string firstPart = singleLine.Substring(overallWidthOfOriginalLine - currentTextCounter, size_firstPart);
                        textCounter += firstPart.Length;
                        drawPart(Font, firstPart, new Vector2(position.X + combinedXOffset + centeredXOffset, position.Y + y_offset), ForegroundColor, lineHeight, layer);
                        combinedXOffset += Font.MeasureString(firstPart).X + Font.Spacing;
                    }

                    // cr moves the highlighted text back to the left padding, so it is drawn over
                    // what precedes it on the line.
                    if (formattingHighlights.First().CarriageReturn)
                    {
                        combinedXOffset = x_offset;
                    }

                    // The highlighted part is cut to the characters left in this line, so a run
                    // only partly revealed by Progress draws just its visible characters.
                    int size_secondPart = Math.Min(formattingHighlights.First().Length, singleLine.Length - (textCounter - currentTextCounter));
                    string secondPart = singleLine.Substring(formattingHighlights.First().Index - currentTextCounter, size_secondPart);
                    textCounter += secondPart.Length;
                    drawPart(formattingHighlights.First().Font, secondPart, new Vector2(position.X + combinedXOffset + centeredXOffset, position.Y + y_offset) + formattingHighlights.First().Offset, formattingHighlights.First().Color, lineHeight, layer);
                    // The highlight's x offset carries over to the following segments of the line;
                    // its y offset affects only this part.
                    combinedXOffset += formattingHighlights.First().Offset.X + formattingHighlights.First().Font.MeasureString(secondPart).X + Font.Spacing;

                    overallWidthOfOriginalLine = formattingHighlights.First().Index + size_secondPart;
                    formattingHighlights.RemoveAt(0);
                }

                // Any text after the last highlight in the line is drawn plain.
                if (textCounter < currentTextCounter + singleLine.Length)
                {
                    string lastPart = singleLine.Substring(textCounter - currentTextCounter);
                    textCounter += lastPart.Length;
                    drawPart(Font, lastPart, new Vector2(position.X + combinedXOffset + centeredXOffset, position.Y + y_offset), ForegroundColor, lineHeight, layer);
                    combinedXOffset += Font.MeasureString(lastPart).X + Font.Spacing;
                }
                y_offset += lineHeight + LineSpacing;
            }
        }

        private void drawPart(SpriteFont font, string line, Vector2 position, Color color, int lineHeight, int layer)
        {
            // The casts truncate to whole pixels, so 12.7 becomes 12.
            Vector2 drawPosition = new Vector2((int)position.X, (int)position.Y);
            Manager2D.DrawManager.drawTextExt(font, line, drawPosition, color, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, layer);
        }

        /// <summary>
        /// These changes all go through VariantIndex, so they are clamped and reveal the whole
        /// variant. With three variants, changeVariantToNext at index 2 stays at 2.
        /// </summary>
        public void changeVariantTo(int index)
        {
            VariantIndex = index;
        }

        public void changeVariantToFirst()
        {
            VariantIndex = 0;
        }

        public void changeVariantToLast()
        {
            VariantIndex = variants.Length - 1;
        }

        public void changeVariantToNext()
        {
            VariantIndex++;
        }

        public void changeVariantToPrevious()
        {
            VariantIndex--;
        }

        public void changeVariantToRelative(int offset)
        {
            VariantIndex += offset;
        }

        /// <summary>
        /// Drops every character from a '[' through the next ']', so "a[color=1,2,3]b[/]c" gives
        /// "abc". Unlike parseHighlights, it gives backslashes no special meaning.
        /// </summary>
        public static string removeCodes(string text)
        {
            string result = "";
            bool addChar = true;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '[') { addChar = false; }
                if (addChar) { result += text[i]; }
                if (text[i] == ']') { addChar = true; }
            }
            return result;
        }
    }
}
