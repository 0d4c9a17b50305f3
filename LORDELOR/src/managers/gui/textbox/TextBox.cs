/*
 * Panel that stacks TextSections vertically inside a padded background and reveals their
 * characters one at a time like a typewriter. updateText rebuilds the section list and box size,
 * then reset recomputes the shared progress pointer; update advances that pointer by elapsed time
 * and updateProgress spreads it across the sections. Sections with an Id take part in option
 * selection: their variant indices can be switched or rotated once the text is fully shown, and
 * evaluateOption hands the chosen variants to an OptionEvaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.agent;
using LORDELOR.common;

namespace LORDELOR.managers.gui.textbox
{
    public class TextBox : InterfaceElement
    {
        public delegate void DelegateAppeared(TextConversation conversation, TextBox textBox);
        public delegate void DelegateClosed(TextConversation conversation, TextBox textBox, int optionId);

        private bool _visible;
        private int textLayer;

        /// <summary>
        /// Milliseconds per revealed character, set through ProgressIntveral.
        /// </summary>
        private int _progressIntervall;
        private bool progressable;
        /// <summary>
        /// Number of characters revealed so far across all sections, from 0 to textLength.
        /// </summary>
        private int progressCharPointer;
        /// <summary>
        /// Pointer value last pushed to the sections; updateProgress skips reassigning partial
        /// progress when it has not changed, and reset sets it to -1 to force a full pass.
        /// </summary>
        private int cachedProgressCharPointer;
        /// <summary>
        /// Milliseconds gathered toward the next character; the remainder carries over between
        /// frames.
        /// </summary>
        private int progressSpeedCounter;

        private List<TextSection> textSections;
        private int textLength;
        public Point Padding;

        private int _width;
        private int _height;

        /// <summary>
        /// Section Ids used when rotateVariantOfSections or evaluateOption get no explicit set.
        /// </summary>
        private int[] defaultSelectionSet;
        private OptionEvaluator optionEvaluator;

        private int textboxId;

        public DelegateAppeared AppearingCall;
        public DelegateClosed ClosingCall;

        #region Properties

        public bool _Visible
        {
            get { return _visible; }
            // Assigning true, even when already visible, rewinds progress to zero for a
            // progressable box; show writes the field directly to avoid this.
            set
            {
                _visible = value;

                if (progressable && _visible)
                    progressCharPointer = 0;
            }
        }

        public Vector2 Position
        {
            get { return BodilyPart.Position; }
            set { BodilyPart.Position = value; }
        }

        public int TextLayer
        {
            get { return textLayer; }
        }

        public float Progress
        {
            // Fraction revealed; with textLength 0 this is float 0/0, which is NaN.
            get { return (float)progressCharPointer / (float)textLength; }
        }

        public bool IsFullyProgressed
        {
            get { return (progressCharPointer == textLength); }
        }

        public int ProgressIntveral
        {
            get { return _progressIntervall; }
            // Values of 0 or less become 1, so each character costs at least one millisecond.
            set { _progressIntervall = (value > 0) ? value : 1; }
        }

        public bool Progressable
        {
            get { return progressable; }
        }

        public float Transparency
        {
            get { return ((float)VisualPart.TextureColor.A) / 255; }
            set
            {
                // The background alpha goes through Util.forceFloat with bounds 0 and 1, while the
                // sections take value as given; update later overwrites section alpha with the
                // background alpha every visible frame.
                VisualPart.TextureColor = new Color(((float)VisualPart.TextureColor.R) / 255, ((float)VisualPart.TextureColor.G) / 255, ((float)VisualPart.TextureColor.B) / 255, Util.forceFloat(value, 0, 1));

                foreach (TextSection section in textSections)                
                    section.ForegroundColor  = new Color(((float)section.ForegroundColor.R) / 255, ((float)section.ForegroundColor.G) / 255, ((float)section.ForegroundColor.B) / 255, value);                
            }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public bool HasOptions
        {
            get { return (optionEvaluator != null); }
        }

        public int[] OptionIds
        {
            // Option sections are those with a non-negative Id and more than one variant; their
            // Ids come out in section order.
            get
            {
                List<int> ids = new List<int>();

                foreach (TextSection section in textSections)
                {
                    if (section.Id >= 0 && section.VariantCount > 1)
                        ids.Add(section.Id);
                }

                return ids.ToArray();
            }
        }

        public int TextboxId
        {
            get { return textboxId; }
        }
    
        #endregion

        #region Constructors

        /// <summary>
        /// The only constructor that sets an id and callbacks; the element name becomes "textbox_"
        /// plus the id.
        /// </summary>
        public TextBox(int id, List<TextSection> sections, VisualFill3x3 visual, Vector2 position, Point padding, int textLayer, DelegateAppeared appearingCall, DelegateClosed closingCall)
            : base("textbox_" + id.ToString(), null, new BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            init(sections, padding, textLayer, null, null, appearingCall, closingCall, id);
        }

        public TextBox(string name, List<TextSection> sections, VisualFill3x3 visual, Vector2 position, Point padding, int textLayer)
            : base(name, null, new BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            // textboxId still holds its default 0 here, so boxes from the name constructors report
            // TextboxId 0 and have no callbacks.
            init(sections, padding, textLayer, null, null, null, null, textboxId);
        }

        public TextBox(string name, List<TextSection> sections, Visual visual, Vector2 position, Point padding, int textLayer)
            : base(name, null, new BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            init(sections, padding, textLayer, null, null, null, null, textboxId);
        }

        public TextBox(string name, TextSection text, VisualFill3x3 visual, Vector2 position, Point padding, int textLayer)
            : base(name, null, new BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            List < TextSection > sections = new List<TextSection>();
            sections.Add(text);

            init(sections, padding, textLayer, null, null, null, null, textboxId);
        }

        private void init(List<TextSection> sections, Point padding, int textLayer, int[] defaultSelectionSet, OptionEvaluator optionEvaluator, DelegateAppeared appearingCall, DelegateClosed closingCall, int id)
        {
            // The setter touches only progress fields, so it works before textSections is built.
            _Visible = false;

            textboxId = id;
            AppearingCall = appearingCall;
            ClosingCall = closingCall;

            progressable = true;
            this.textLayer = textLayer;
            this.Padding = padding;

            if (defaultSelectionSet != null)
                this.defaultSelectionSet = defaultSelectionSet;
            else
            {
                // One entry per section: sections with a non-negative Id store it, others leave 0
                // in their slot. Example: Ids 3, -1, 5 give {3, 0, 5}.
                this.defaultSelectionSet = new int[sections.Count];

                for (int i = 0; i < this.defaultSelectionSet.Length; i++)
                    if (sections.ElementAt<TextSection>(i).Id >= 0)
                        this.defaultSelectionSet[i] = sections.ElementAt<TextSection>(i).Id;
            }

            this.optionEvaluator = optionEvaluator;

            // Must come last, since it reads Padding and progressable to size the box and set
            // progress.
            updateText(sections);
        }

        #endregion

        #region Method

        /// <summary>
        /// Copies a TextConfiguration onto the box; fill color and square size apply only when the
        /// visual is a VisualFill3x3.
        /// </summary>
        public void applyConfiguration(TextConfiguration config)
        {   
            if (VisualPart is VisualFill3x3)
                ((VisualFill3x3)VisualPart).BackgroundColor = config.BackgroundColor;
            VisualPart.Texture = config.BackgroundFillTexture;
            if (VisualPart is VisualFill3x3)
                ((VisualFill3x3)VisualPart).BackgroundFillTextureSquareSize = config.BackgroundFillTextureSquareSize;
            ProgressIntveral = config.ProgressInterval;
            Position = config.Position;
            VisualPart.Layer = config.BackgroundLayer;
            textLayer = config.TextLayer;
            Transparency = config.Transparency;            

            //alle TextSections die Textbox must Methode von Textconfig konfigurieren
            foreach (TextSection section in textSections)            
                section.applyConfiguration(config);            
        }       

        /// <summary>
        /// Assigns visibility first; the pointer is then zeroed and rebuilt as the sum of each
        /// section's current Progress, which are cleared, and updateProgress spreads it back out.
        /// Example: sections at Progress 4 and 0 give a pointer of 4.
        /// </summary>
        public void reset(bool visible)
        {
            _Visible = visible;

            if(progressable)
            {
                progressSpeedCounter = 0;
                progressCharPointer = 0;

                foreach (TextSection section in textSections)
                {
                    progressCharPointer += section.Progress;
                    section.Progress = 0;
                }
                
                // -1 never equals a valid pointer, so updateProgress reassigns every partial
                // section.
                cachedProgressCharPointer = -1;

                updateProgress();
            }
        }

        public override void update(GameTime gameTime)
        {
            if (_Visible)
            {
                base.update(gameTime);

                // manche Substances laden nach einer Weile...
                foreach (TextSection section in textSections)                
                    section.ForegroundColor = new Color(section.ForegroundColor.R, section.ForegroundColor.G, section.ForegroundColor.B, (VisualPart == null) ? 255 : VisualPart.TextureColor.A);
             
                if (progressable)
                {
                    if (progressCharPointer < textLength)
                    {
                        // Cast to int, so fractions of a millisecond per frame are dropped.
                        progressSpeedCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                        //wir holen uns erst die substance, da diese aber potentiell zu lange
                        // laedt, geht der progressCounter verloren und der Progress ist dumm
                        // deswegen die Schleife
                        while (progressSpeedCounter >= ProgressIntveral  && (progressCharPointer < textLength))
                        {
                            progressSpeedCounter -= ProgressIntveral;
                            progressCharPointer++;
                            updateProgress();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the sections with a running end offset: sections ending at or before the pointer
        /// are set fully progressed, others get the pointer minus their start offset. Example:
        /// lengths 5, 3, 4 and pointer 6 give the first full, the second Progress 1, the third 6 -
        /// 8 = -2.
        /// </summary>
        private void updateProgress()
        {
            if (progressable)
            {
                int numTillNow = 0;

                foreach (TextSection section in textSections)
                {
                    numTillNow += section.TrueTextLength;

                    if (progressCharPointer >= numTillNow)
                        section.setFullyProgressed();
                    else
                    {
                        if (cachedProgressCharPointer != progressCharPointer)
                            section.Progress = progressCharPointer - (numTillNow - section.TrueTextLength);
                    }
                }

                cachedProgressCharPointer = progressCharPointer;
            }            
        }

        /// <summary>
        /// Jumps straight to the end without touching progressSpeedCounter.
        /// </summary>
        public void setFullyProgressed()
        {
            foreach (TextSection section in textSections)
                section.setFullyProgressed();

            progressCharPointer = textLength;
        }

        public override void doDraw(GameTime gameTime)
        {
            if (_Visible)
            {
                base.doDraw(gameTime);
                // Pen is relative to Position; each section is drawn below the previous one by its
                // SectionHeight.
                Vector2 pen = new Vector2(Padding.X, Padding.Y);

                foreach(TextSection section in textSections)
                {
                    section.draw(gameTime, Position + pen, TextLayer);
                    
                    pen = new Vector2(pen.X, pen.Y + section.SectionHeight);
                }
            }
        }

        public void updateText(string text)
        {
            // With no sections a new white section with the standard font and width 200 is made;
            // otherwise the first section's color, font, width and paddings are reused.
            if(textSections.Count == 0)
            {
                updateText(new TextSection(text, Color.White, Manager2D.DrawManager.Fonts.StandardFont, 200));   
            }
            else
            {
                TextSection firstSection = textSections.First<TextSection>();

                updateText(new TextSection(text, firstSection.ForegroundColor, firstSection.Font, firstSection.SectionWidth, firstSection.SectionPaddingTop, firstSection.SectionPaddingLeft));   
            }
        }

        public void updateText(TextSection section)
        {
            List<TextSection> sections = new List<TextSection>();
            sections.Add(section);

            // Carries the current first section's Centered flag onto the new section, or false
            // when there was none.
            updateText(sections, (textSections.Count > 0) ? textSections.First<TextSection>().Centered : false, true);
        }

        public void updateText(List<TextSection> sections)
        {
            // Leaves each section's own Centered flag as it is.
            updateText(sections, false, false);
        }

        public void updateText(List<TextSection> sections, bool centered, bool overwriteCentering)
        {
            if(textSections == null)
                textSections = new List<TextSection>();
            else
                textSections.Clear();
            
            // Example: Padding (10,5) with sections of 200x20 and 150x30 gives a 220x60 box:
            // widest width plus both side paddings, summed heights plus top and bottom paddings.
            textLength = 0;
            int height = 0;
            int maxWidth = 0;

            foreach (TextSection section in sections)
            {
                if (overwriteCentering)
                    section.Centered = centered;

                textSections.Add(section);
                textLength += section.TrueTextLength;
                height += section.SectionHeight;
                maxWidth = (section.SectionWidth > maxWidth) ? section.SectionWidth : maxWidth;  
            }

            _width = 2 * Padding.X + maxWidth;
            _height = 2 * Padding.Y + height;

            // Body size and background textures follow the new text size.
            BodilyPart.Size = new Point(_width, _height);

            if (VisualPart != null)
                VisualPart.initializeTextures(_width, _height);

            // Recomputes progress while keeping the current visibility; a visible box is rewound
            // by the setter first.
            reset(_Visible);
        }

        /// <summary>
        /// Variant changes take effect only once the whole text is revealed; earlier calls are
        /// ignored. An index outside the list makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public void changeVariantTo(int sectionIndex, int variantIndex)
        {
            if (IsFullyProgressed)
            {
                TextSection section = textSections.ElementAt<TextSection>(sectionIndex);

                if (section != null)
                    section.changeVariantTo(variantIndex);
            }
        }

        public void changeVariantToFirst(int sectionIndex)
        {
            if (IsFullyProgressed)
            {
                TextSection section = textSections.ElementAt<TextSection>(sectionIndex);

                if (section != null)
                    section.changeVariantToFirst();
            }
        }

        public void changeVariantToLast(int sectionIndex)
        {
            if (IsFullyProgressed)
            {
                TextSection section = textSections.ElementAt<TextSection>(sectionIndex);

                if (section != null)
                    section.changeVariantToLast();
            }
        }

        public void changeVariantToNext(int sectionIndex)
        {
            if (IsFullyProgressed)
            {
                TextSection section = textSections.ElementAt<TextSection>(sectionIndex);

                if (section != null)
                    section.changeVariantToNext();
            }
        }

        public void changeVariantToPrevious(int sectionIndex)
        {
            if (IsFullyProgressed)
            {
                TextSection section = textSections.ElementAt<TextSection>(sectionIndex);

                if (section != null)
                    section.changeVariantToPrevious();
            }
        }

        public void changeVariantToRelative(int sectionIndex, int variantOffset)
        {
            if (IsFullyProgressed)
            {
                TextSection section = textSections.ElementAt<TextSection>(sectionIndex);

                if (section != null)
                    section.changeVariantToRelative(variantOffset);
            }
        }

        /// <summary>
        /// Same reveal guard; applies one variant index to every section.
        /// </summary>
        public void changeVariantToOfAll(int variantIndex)
        {
            if (IsFullyProgressed)
            {
                foreach (TextSection section in textSections)
                    section.changeVariantTo(variantIndex);
            }
        }
        
        public void rotateVariantOfSections(bool rotateLeft)
        {
            if (IsFullyProgressed)
                rotateVariantOfSections(defaultSelectionSet, rotateLeft);
        }

        /// <summary>
        /// Shifts variant indices one step through the sections whose Id, not list position,
        /// appears in sectionIndices. Rotating left, each section takes the next one's variant and
        /// the last takes the first's; right is the reverse. Example: variants a, b, c become b, c,
        /// a to the left and c, a, b to the right. Fewer than two matches does nothing.
        /// </summary>
        public void rotateVariantOfSections(int[] sectionIndices, bool rotateLeft)
        {
            if (IsFullyProgressed)
            {
                List<TextSection> selectionSet = getAllTextSectionInSelectionSet(sectionIndices);

                if (selectionSet.Count >= 2)
                {
                    // Seeds the carried value with the variant that wraps around.
                    int formerFirstVariantIndex = rotateLeft ? selectionSet.First<TextSection>().VariantIndex : selectionSet.Last<TextSection>().VariantIndex;

                    // Each pass gives the carried value to the end section, carries its old value
                    // on, then moves that section to the other end so the next pass reaches its
                    // neighbor.
                    for (int i = 0; i < selectionSet.Count; i++)
                    {
                        if (rotateLeft)
                        {
                            TextSection lastSection = selectionSet.Last<TextSection>();
                            int formerVariantIndex = lastSection.VariantIndex;
                            lastSection.VariantIndex = formerFirstVariantIndex;
                            formerFirstVariantIndex = formerVariantIndex;

                            selectionSet.RemoveAt(selectionSet.Count - 1);
                            selectionSet.Insert(0, lastSection);
                        }
                        else
                        {
                            TextSection firstSection = selectionSet.First<TextSection>();
                            int formerVariantIndex = firstSection.VariantIndex;
                            firstSection.VariantIndex = formerFirstVariantIndex;
                            formerFirstVariantIndex = formerVariantIndex;

                            selectionSet.RemoveAt(0);
                            selectionSet.Insert(selectionSet.Count, firstSection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps textSections order, not the order of sectionIndices; a section is added at most
        /// once even if its Id repeats.
        /// </summary>
        private List<TextSection> getAllTextSectionInSelectionSet(int[] sectionIndices)
        {
            List<TextSection> selectionSet = new List<TextSection>();

            foreach (TextSection section in textSections)
            {
                if (section.Id >= 0 && sectionIndices.Contains<int>(section.Id))
                    selectionSet.Add(section);
            }

            return selectionSet;
        }

        /// <summary>
        /// variants[i] holds the VariantIndex of the i-th matching section; slots beyond the
        /// matches stay 0.
        /// </summary>
        public void evaluateOption()
        {
            if (optionEvaluator != null && defaultSelectionSet != null)
            {
                List<TextSection> selectionSet = getAllTextSectionInSelectionSet(defaultSelectionSet);
                int[] variants = new int[defaultSelectionSet.Length];

                for (int i = 0; i < variants.Length && i < selectionSet.Count; i++)
                    variants[i] = selectionSet.ElementAt<TextSection>(i).VariantIndex;

                optionEvaluator.evaluate(variants, OptionIds);
            }
        }

        public bool evaluatedOptionIsActive()
        {
            // Reports an option only after the text is fully revealed.
            if (optionEvaluator == null || !IsFullyProgressed)
                return false;

            return optionEvaluator.Active;
        }

        public int evaluatedOptionId()
        {
            if (optionEvaluator == null)
                return -1;

            return optionEvaluator.Option;
        }

        /// <summary>
        /// Writes the field directly so the setter does not rewind progress, then reveals all text
        /// at once.
        /// </summary>
        public override void show()
        {
            base.show();

            _visible = true;

            this.setFullyProgressed();
        }

        #endregion  
    }
}
