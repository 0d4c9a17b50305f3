/*
 * Runs a scripted tutorial as a fixed array of slides, each with a text box, optional buttons,
 * optional outlines of skull markers and a camera target. The constructor builds every slide,
 * shifts some marker outlines to fit the screen height and starts the looping animations. Each
 * frame, update advances the slide when the player presses the Next action or clicks a button, and
 * draw renders the markers, box and buttons. Some slides can only be left through the notify
 * methods, which advance only when the matching slide is current. closeTutorial ends the run and
 * clears the tutorial option, and showTutorial restarts from the first slide.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.gui.toolbox;

#endregion

namespace TheLootCastle.lib.managers.gui {
    /// <summary>
    /// Holds the slide array and the shared animation state; currentSlide indexes into slides, and
    /// every per-frame method reads the slide at that index.
    /// </summary>
    public class TutorialManager {
        /// <summary>
        /// One tutorial step: the text, a prebuilt text box, optional buttons and up to two
        /// outlines of marker points, all built once in init.
        /// </summary>
        public class Slide {
            public static Rectangle test;

            /// <summary>
            /// Built by every constructor except the parameterless one, which leaves Box, Buttons
            /// and both target arrays null.
            /// </summary>
            public TextBox Box;
            public Button[] Buttons;
            /// <summary>
            /// Index of the button clicked on this slide, or -1 while none has been clicked;
            /// checkClickEvents reads it every frame.
            /// </summary>
            public int ClickedButton;
            public string Note;
            public Vector2 NotePosition;
            public string SubText;
            public string Text;
            /// <summary>
            /// Marker points in screen coordinates, built from flattened x,y float pairs;
            /// drawSkullTargets walks them as a closed loop.
            /// </summary>
            public Vector2[] Targets1;
            public Vector2[] Targets2;
            /// <summary>
            /// The box's top-left position, moved left in init when the box is wider than 200.
            /// </summary>
            public Vector2 BoxPosition;
            public Vector2 CameraTarget;

            /// <summary>
            /// Leaves Box null, so the null checks on Box elsewhere cover slides built this way.
            /// </summary>
            public Slide() {
                Text = "";
                SubText = "";
                Note = "";
            }

            /// <summary>
            /// Single outline of markers with the default box width of 200.
            /// </summary>
            public Slide(string text, string subText, Vector2 boxPosition, string note,
                Vector2 notePosition, string[] buttonsTexts, float[] targets, Vector2 cameraTarget) {
                init(
                    text,
                    subText,
                    boxPosition,
                    note,
                    notePosition,
                    buttonsTexts,
                    targets,
                    null,
                    cameraTarget,
                    200);
            }

            /// <summary>
            /// Single outline of markers with a chosen box width.
            /// </summary>
            public Slide(string text, string subText, Vector2 boxPosition, string note,
                Vector2 notePosition, string[] buttonsTexts, float[] targets, Vector2 cameraTarget, int width) {
                init(text,
                    subText,
                    boxPosition,
                    note,
                    notePosition,
                    buttonsTexts,
                    targets,
                    null,
                    cameraTarget,
                    width);
            }

            /// <summary>
            /// Two outlines of markers, such as a source and a destination, with the default width
            /// of 200.
            /// </summary>
            public Slide(string text, string subText, Vector2 boxPosition, string note,
                Vector2 notePosition, string[] buttonsTexts, float[] targets1, float[] targets2,
                Vector2 cameraTarget) {
                init(text, subText, boxPosition, note, notePosition, buttonsTexts, targets1, targets2, cameraTarget, 200);
            }

            /// <summary>
            /// Two outlines of markers with a chosen box width; every constructor funnels into
            /// init.
            /// </summary>
            public Slide(string text, string subText, Vector2 boxPosition, string note,
                Vector2 notePosition, string[] buttonsTexts, float[] targets1, float[] targets2,
                Vector2 cameraTarget, int width) {
                init(text,
                    subText,
                    boxPosition,
                    note,
                    notePosition,
                    buttonsTexts,
                    targets1,
                    targets2,
                    cameraTarget,
                    width);
            }

            /// <summary>
            /// Stores the texts, converts the target pairs to vectors, then builds the text box and
            /// lays the buttons out along its bottom edge. The buttons depend on the box's final
            /// size, so the box has to be built first.
            /// </summary>
            private void init(string text, string subText, Vector2 boxPosition, string note, Vector2 notePosition,
                string[] buttonsTexts, float[] targets1, float[] targets2, Vector2 cameraTarget, int width) {
                // Stored as a new vector, so the slide keeps the target's X and Y.
                CameraTarget = new Vector2(cameraTarget.X, cameraTarget.Y);

                Text = text;
                SubText = subText;
                Note = note;
                BoxPosition = boxPosition;

                // Wider boxes are shifted left by half their width plus 25. For width 400 that is
                // 225, so a box placed at (384, 170) ends up at (159, 170). Width 200 or less is
                // left where it was placed.
                if (width > 200) {
                    BoxPosition -= new Vector2(width / 2 + 25, 0);
                }

                NotePosition = notePosition;

                // A null array leaves the matching Targets field null, so no markers are drawn for
                // it.
                if (targets1 != null) {
                    Targets1 = floatsToVectors(targets1);
                }

                if (targets2 != null) {
                    Targets2 = floatsToVectors(targets2);
                }

                // The box has four sections, each wrapped to the slide's width: the main text, the
                // subtext and two empty ones. All are white and use the tutorial font.
                Box =
                    new TextBox("tutorial_textbox",
                        new List<TextSection> {
                            new TextSection(Text, Color.White,
                                Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), width, 0, 0, 0, true, true, true),
                            new TextSection(SubText, Color.White,
                                Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), width, 10, 0, 0, true, true, true),
                            new TextSection("", Color.White,
                                Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), width, 10, 0, 0, true, true, true),
                            new TextSection("", Color.White,
                                Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), width, 10, 0, 0, true, true, true)
                        },
                        new VisualFill3x3(
                            new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceTutorial,
                                DrawManagerImpl.Layer.Tutorial_0),
                            new Visual.EffectProperties(Color.White),
                            new VisualFill3x3.FillProperties(new Point(50, 50), 1)),
                        BoxPosition, new Point(30, 30), 21);

                // Clears the click state before any button exists, so a fresh slide never looks
                // clicked.
                ClickedButton = -1;
                if (buttonsTexts != null) {
                    Buttons = new Button[buttonsTexts.Length];

                    // Every button is 110 by 44. With offset 0 they sit edge to edge.
                    Point size = new Point(110, 44);
                    int offset = 0;
                    // The row is centred on the box. With two buttons, totalWidth is 220 and
                    // buttonX is 110, so button 0 starts 110 left of centre and button 1 starts at
                    // the centre.
                    int totalWidth = (size.X + offset)*Buttons.Length - offset;
                    int buttonX = totalWidth/2;

                    for (int i = 0; i < Buttons.Length; i++) {
                        // Y puts the button's top 22 + 7 above the box's bottom edge. The button
                        // therefore overlaps the bottom border instead of sitting inside the text
                        // area.
                        RegionBox box =
                            new RegionBox(new Rectangle(
                                (int) Box.BodilyPart.Center.X - buttonX + i*(size.X + offset),
                                (int) Box.BodilyPart.Position.Y + Box.BodilyPart.Size.Y - size.Y/2 - 7, size.X, size.Y));
                        // The button's name is its index as a string. clickEvent and hoverEvent
                        // parse it back to find the button in Buttons.
                        Buttons[i] =
                            new Button(
                                i.ToString(),
                                null,
                                new VisualFill3x3(
                                    new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceButton,
                                        DrawManagerImpl.Layer.Tutorial_0),
                                    new Visual.EffectProperties(),
                                    new VisualFill3x3.FillProperties(new Point(22, 22), 1)
                                    ),
                                box,
                                false,
                                clickEvent,
                                hoverEvent,
                                VisualOverlayEffect.generateClickHighlight(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel)),
                                VisualOverlayEffect.generateHoverHighlight(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel)),
                                buttonsTexts[i],
                                Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Tutorial), 20, -1
                                );
                    }
                }
            }

            /// <summary>
            /// Called from TutorialManager.reset for every slide. Without it, a slide clicked in an
            /// earlier run would still hold 0 and would be skipped as soon as a replay reached it.
            /// </summary>
            public void reset() {
                ClickedButton = -1;
            }

            /// <summary>
            /// Click handler shared by all buttons. It parses the sender's index, shows that
            /// button's effect at index 1 and records the index for checkClickEvents to act on
            /// during the same update.
            /// </summary>
            public void clickEvent(string sender) {
                int number = int.Parse(sender);
                Buttons[number].VisualPart.VisualEffects[1].showEffect();
                ClickedButton = number;
            }

            /// <summary>
            /// Shows effect index 0 on Hover and hides it on Unhover; any other sub-event is
            /// ignored.
            /// </summary>
            public void hoverEvent(string sender, InterfaceHoverEvent.SubEvent subEvent) {
                if (subEvent == InterfaceHoverEvent.SubEvent.Hover) {
                    Buttons[int.Parse(sender)].VisualPart.VisualEffects[0].showEffect();
                } else {
                    if (subEvent == InterfaceHoverEvent.SubEvent.Unhover) {
                        Buttons[int.Parse(sender)].VisualPart.VisualEffects[0].hideEffect();
                    }
                }
            }

            /// <summary>
            /// Pairs consecutive floats into vectors. An odd trailing float is dropped, because the
            /// length is floor(n / 2): 13 floats give 6 vectors.
            /// </summary>
            private Vector2[] floatsToVectors(float[] floats) {
                Vector2[] vectors = new Vector2[(int) Math.Floor(((float) floats.Length)/2)];
                for (int i = 0; i < vectors.Length; i++) {
                    vectors[i] = new Vector2(floats[i*2], floats[i*2 + 1]);
                }
                return vectors;
            }
        }

        /// <summary>
        /// False stops all updating and drawing. It is set by the constructor, showTutorial and
        /// closeTutorial.
        /// </summary>
        private bool active;
        private int currentSlide;
        /// <summary>
        /// Drives how far each marker slides toward the next point in its outline; see
        /// drawSkullTargets.
        /// </summary>
        private InterpolationStack positionOffset;

        private Rectangle skullBottomSource;
        /// <summary>
        /// Scales the vertical shift of the lower skull sprite's origin in drawSkull.
        /// </summary>
        private InterpolationStack skullBottomOffset;

        /// <summary>
        /// Origin of the lower skull sprite: horizontal centre, 18 pixels down.
        /// </summary>
        private Vector2 skullBottomOriginOffset;

        private Rectangle skullTopSource;
        /// <summary>
        /// Origin of the upper skull sprite: its bottom centre, so the sprite is drawn above the
        /// target point.
        /// </summary>
        private Vector2 skullTopOriginOffset;
        private Slide[] slides;

        /// <summary>
        /// Its Current value is the alpha of both skull sprites.
        /// </summary>
        private InterpolationStack transparency;
        /// <summary>
        /// Reset on every slide change. Its Current value is copied each frame into the box
        /// transparency and the button alpha.
        /// </summary>
        private Interpolation fade;
        
        public bool Active {
            get { return active; }
        }

        /// <summary>
        /// True at the final index, slides.Length - 1.
        /// </summary>
        public bool IsLastSlide {
            get { return currentSlide == slides.Length - 1; }
        }

        /// <summary>
        /// Builds all slides and prepares the marker sprites and animations. The tutorial starts
        /// active only when the game parameters and the saved option both allow it, and player
        /// camera movement stays locked while it is active.
        /// </summary>
        public TutorialManager() {
            // Both flags must be set; closeTutorial clears Opts.Tutorial, so a finished or skipped
            // tutorial does not start again by itself.
            active = Manager.GameStateManager.GameParams.ShowTutorial && Manager.Opts.Tutorial;
            Manager.ScreenManager.PlayerCameraMovementEnabled = !active;
            currentSlide = 0;

            // The order matters. The notify methods, forceSkillTree, the offset loop below,
            // checkClickEvents and update all refer to slides by index. Index 0 has the two-button
            // Okay/Skip choice. Index 1 gets its markers each frame in update. Indices 12 to 15
            // and 23 have no buttons and wait for game events.
            slides = new[] {
                new Slide(
                    "Welcome to the LootCastle! Do you want to play through the tutorial?",
                    "[color=47,140,205]Click on the button or press 'Space'.[/]",
                    new Vector2(260, 100), "", Vector2.Zero,
                    new[] {
                        "Okay!",
                        "Skip"
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "Your duty is to prevent incoming knights from killing the skeleton king.",
                    "",
                    new Vector2(260, 200), "", Vector2.Zero,
                    new[] {
                        "How?"
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),

                new Slide(
                    "Not by controlling single skeletons, but by upgrading the 5 rooms of the castle. These upgrades will strenghten the skeletons!",
                    "",
                    new Vector2(260, 100), "", Vector2.Zero,
                    new[] {
                        "Rooms?"
                    },
                    null,
                    new Vector2(0, 0)
                    ),

                new Slide(
                    "Yes! There are 5 rooms! Let's start with the [color=47,140,205]barracks[/color] right here. It allows to upgrade the fighting abilities like the damage done by the skeletons.",
                    "",
                    new Vector2(70, 10), "", Vector2.Zero,
                    new[] {
                        "Got it!"
                    },
                    new[]{
                        386f,
                        231,
                        384,
                        182,
                        385,
                        123,
                        382,
                        67,
                        386,
                        10,
                        439,
                        10,
                        492,
                        8,
                        553,
                        9,
                        622,
                        13,
                        692,
                        12,
                        752,
                        12,
                        750,
                        66,
                        748,
                        127,
                        749,
                        180,
                        748,
                        228,
                        688,
                        230,
                        621,
                        231,
                        560,
                        234,
                        502,
                        234,
                        442,
                        233
                    },
                    null,
                    new Vector2(0, 0)
                    ),

                new Slide(
                    "And here we got the [color=205,47,140]kitchen[/color]. The upgrades in this room will increase the durability of skeletons, for example by increasing their health.",
                    "",
                    new Vector2(70, 250), "", Vector2.Zero,
                    new[] {
                        "Okay!"
                    },
                    new[]{
                        386f,
                        231,
                        442,
                        233,
                        502,
                        234,
                        560,
                        234,
                        621,
                        231,
                        688,
                        230,
                        748,
                        228,
                        746,
                        290,
                        742,
                        364,
                        743,
                        442,
                        743,
                        502,
                        688,
                        500,
                        636,
                        498,
                        574,
                        498,
                        508,
                        497,
                        445,
                        494,
                        390,
                        494,
                        386,
                        426,
                        387,
                        356,
                        383,
                        278
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "The scientists in the [color=121,205,47]laboratory[/color] create potions and poisons. These upgrades will allow to strengthen or weaken skeletons and enemies temporarily.",
                    "",
                    new Vector2(450, 250), "", Vector2.Zero,
                    new[] {
                        "Aha!"
                    },
                    new[]{
                        387f,
                        231,
                        383,
                        278,
                        387,
                        356,
                        386,
                        426,
                        390,
                        494,
                        330,
                        503,
                        270,
                        508,
                        204,
                        508,
                        137,
                        504,
                        70,
                        504,
                        12,
                        494,
                        14,
                        440,
                        15,
                        382,
                        18,
                        313,
                        20,
                        240,
                        84,
                        235,
                        135,
                        234,
                        200,
                        236,
                        259,
                        234,
                        330,
                        232
                    },
                    null,
                    new Vector2(0, 0)
                    ),
             
                new Slide(
                    "The [color=205,54,47]altar[/color] should be used with caution. The priests are a bit crazy and their upgrades are very risky to use.",
                    "",
                    new Vector2(450, 500), "", Vector2.Zero,
                    new[] {
                        "Wow!"
                    },
                    new[]{
                        12f,
                        494,
                        70,
                        504,
                        137,
                        504,
                        204,
                        508,
                        270,
                        508,
                        330,
                        503,
                        390,
                        494,
                        384,
                        560,
                        384,
                        642,
                        381,
                        694,
                        386,
                        749,
                        334,
                        744,
                        274,
                        743,
                        204,
                        739,
                        132,
                        736,
                        66,
                        734,
                        8,
                        729,
                        8,
                        663,
                        9,
                        606,
                        10,
                        542
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),
             
                new Slide(
                    "Finally, in the [color=205,173,47]throne[/color] room you can optimize the money and experience output, allowing you to buy and improve more upgrades.",
                    "",
                    new Vector2(70, 500), "", Vector2.Zero,
                    new[] {
                        "Money?"
                    },
                    new[]{
                        386f,
                        749,
                        381,
                        694,
                        384,
                        642,
                        384,
                        560,
                        390,
                        494,
                        445,
                        494,
                        508,
                        497,
                        574,
                        498,
                        636,
                        498,
                        688,
                        500,
                        743,
                        502,
                        743,
                        559,
                        747,
                        631,
                        745,
                        695,
                        746,
                        754,
                        694,
                        756,
                        639,
                        757,
                        589,
                        755,
                        522,
                        756,
                        454,
                        755
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),
             
                new Slide(
                    "Yes! Knights drop money...",
                    "",
                    new Vector2(260, 500), "", Vector2.Zero,
                    new[] {
                        "And?"
                    },
                    new[]{
                        478f,
                        722,
                        506,
                        694,
                        556,
                        690,
                        610,
                        690,
                        646,
                        722,
                        624,
                        762,
                        562,
                        758,
                        503,
                        753
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),
                    
                new Slide(
                    "...and experience.",
                    "",
                    new Vector2(260, 500), "", Vector2.Zero,
                    new[] {
                        "Okay!"
                    },
                    new[]{
                        119f,
                        730,
                        170,
                        721,
                        238,
                        726,
                        310,
                        726,
                        364,
                        729,
                        439,
                        727,
                        503,
                        726,
                        588,
                        725,
                        646,
                        732,
                        646,
                        780,
                        588,
                        780,
                        503,
                        780,
                        439,
                        780,
                        364,
                        780,
                        310,
                        780,
                        238,
                        780,
                        170,
                        780,
                        119,
                        780
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),
                    
                new Slide(
                    "With enough experience, you gain new levels....",
                    "",
                    new Vector2(260, 500), "", Vector2.Zero,
                    new[] {
                        "Yes!"
                    },
                    new[]{
                        344f,
                        717,
                        375,
                        692,
                        413,
                        699,
                        425,
                        734,
                        394,
                        766,
                        352,
                        749
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),
                    
                new Slide(
                    "...and skillpoints!",
                    "",
                    new Vector2(260, 500), "", Vector2.Zero,
                    new[] {
                        "Got it!"
                    },
                    new[]{
                        126f,
                        742,
                        139,
                        699,
                        197,
                        691,
                        244,
                        691,
                        278,
                        718,
                        259,
                        750,
                        218,
                        763,
                        164,
                        765
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition)
                    ),
                    
                new Slide(
                    "Let's upgrade the [color=47,140,205]barracks[/color] together!",
                    "[color=47,140,205]Click on the topmost icon labeled with an '1' to the right or press '1' on your keyboard.[/color]",
                    new Vector2(260, 260), "", Vector2.Zero,
                    null,
                    new[]{
                        760f,
                        273,
                        726,
                        265,
                        671,
                        261,
                        669,
                        216,
                        722,
                        215,
                        760,
                        209,
                        796,
                        225,
                        796,
                        261
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "At first, we have to generate new upgrades, henceforth called skills.",
                    "[color=47,140,205]Click on the highlighted skill lottery button.[/color]",
                    new Vector2(30, 70), "", Vector2.Zero,
                    null,
                    new[]{
                        466f,
                        488,
                        506,
                        494,
                        526,
                        520,
                        502,
                        551,
                        462,
                        552,
                        443,
                        519
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "Now we want to buy the leftmost skill, which is a level 1 skill. ",
                    "[color=47,140,205]Drag and drop the highlighted skill to the highlighted slot.[/color]",
                    new Vector2(30, 70), "", Vector2.Zero,
                    null,
                    new[]{
                        245f,
                        527,
                        264,
                        487,
                        306,
                        484,
                        327,
                        523,
                        305,
                        562,
                        266,
                        559
                    },
                    new[]{
                        300f,
                        132,
                        326,
                        86,
                        369,
                        86,
                        394,
                        131,
                        373,
                        175,
                        322,
                        173
                    },
                    new Vector2(0, 0)
                    ),

                new Slide(
                    "The skill must be skilled to get active. A skill can be increased in its rank - up to 5 times.",
                    "[color=47,140,205]Rank up the highlighted skill by clicking 5 times on it.[/color]",
                    new Vector2(30, 70), "", Vector2.Zero,
                    null,
                    new[]{
                        300f,
                        132,
                        326,
                        86,
                        369,
                        86,
                        394,
                        131,
                        373,
                        175,
                        322,
                        173
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "Now, the skeletons in the affected rooms get benefits from this skill - good job! Which rooms are affected by a skill is written in the skill's description.",
                    "",
                    new Vector2(30, 70), "", Vector2.Zero,
                    new[] {
                        "Okay!"
                    },
                    new[]{
                        300f,
                        132,
                        326,
                        86,
                        369,
                        86,
                        394,
                        131,
                        373,
                        175,
                        322,
                        173
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "You can check the skeletons' attributes of the room corresponding to the opened skill tree right here.",
                    "",
                    new Vector2(30, 70), "", Vector2.Zero,
                    new[] {
                        "Brilliant!"
                    },
                    new[]{
                        269f,
                        388,
                        234,
                        368,
                        228,
                        329,
                        256,
                        295,
                        306,
                        294,
                        321,
                        333,
                        310,
                        373
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "To place skills in the skill tree, the skill's level must be equal or greater than the skill tree stage's level...",
                    "",
                    new Vector2(30, 70), "", Vector2.Zero,
                    new[] {
                        "...?"
                    },
                    new[]{
                        562f,
                        91,
                        590,
                        124,
                        590,
                        176,
                        590,
                        216,
                        590,
                        253,
                        590,
                        292,
                        590,
                        330,
                        590,
                        365,
                        590,
                        402,
                        590,
                        444,
                        563,
                        470,
                        524,
                        442,
                        524,
                        408,
                        524,
                        366,
                        524,
                        332,
                        524,
                        295,
                        524,
                        258,
                        524,
                        214,
                        524,
                        167,
                        524,
                        120
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "...but they can be activated not before you invested enough skill points in the previous stages.",
                    "",
                    new Vector2(30, 70), "", Vector2.Zero,
                    new[] {
                        "Damn!"
                    },
                    new[]{
                        493f,
                        154,
                        494,
                        118,
                        516,
                        97,
                        539,
                        120,
                        540,
                        156,
                        516,
                        187
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "To add new stages to the skill tree, you can unlock them - if your level is high enough. Be aware: you will lose the topmost skill tree stage! But then, better skills are generated.",
                    "",
                    new Vector2(30, 70), "", Vector2.Zero,
                    new[] {
                        "Hmm..."
                    },
                    new[]{
                        283f,
                        478,
                        244,
                        474,
                        233,
                        435,
                        265,
                        412,
                        302,
                        420,
                        311,
                        455
                    },
                    null,
                    new Vector2(0, 0)
                    ),  
                    
                new Slide(
                    "Congratulations for making use of your first skill! The knights come in waves and they get better from wave to wave. You can check their attributes here.",
                    "",
                    new Vector2(30, 120), "", Vector2.Zero,
                    new[] {
                        "Better?"
                    },
                    new[]{
                        8f,
                        66,
                        4,
                        24,
                        32,
                        2,
                        66,
                        16,
                        74,
                        54,
                        44,
                        80
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "Yes, and they get even better with wave modifiers! Luckily, you can choose which of the wave modifiers they get at the start of the next wave - so choose wisely and take the worst one.",
                    "",
                    new Vector2(30, 120), "", Vector2.Zero,
                    new[] {
                        "Nasty!"
                    },
                    new[]{
                        78f,
                        45,
                        114,
                        17,
                        147,
                        17,
                        180,
                        17,
                        210,
                        17,
                        250,
                        17,
                        279,
                        48,
                        250,
                        80,
                        210,
                        80,
                        180,
                        80,
                        147,
                        80,
                        114,
                        80
                    },
                    null,
                    new Vector2(0, 0)
                    ),
                    
                new Slide(
                    "[color=200,200,200]Created by[br;color=200,200,200]Jordan Fairweather (info@fairweather.example, Twitter: @JordanFairweather, lootcastle.fairweather.example)[/color].",
                    "[color=47,140,205]Click on the highlighted button in the bottom left screen corner to unpause the game or press 'Space' on the keyboard. You can pause the game whenever you want and make changes to your skill trees. Good luck and hail to the skeleton king![/]",
                    new Vector2(384, 170), "", Vector2.Zero,
                    null,
                    new[]{
                        0f,
                        758,
                        5,
                        722,
                        42,
                        712,
                        62,
                        739,
                        57,
                        765,
                        28,
                        776
                    },
                    null,
                    new Vector2(0, Manager.ScreenManager.BottomCameraPosition),
                    400
                    )
            };

            // Only the first slide's box is made visible here; later boxes are switched on and off
            // by nextSlide.
            if (slides[currentSlide].Box != null) {
                slides[currentSlide].Box._Visible = true;
            }

            // Two regions of the interface texture that make up the marker, drawn together by
            // drawSkull.
            skullTopSource = new Rectangle(537, 463, 38, 37);
            skullBottomSource = new Rectangle(575, 463, 30, 25);

            skullTopOriginOffset = new Vector2(skullTopSource.Width/2.0f, skullTopSource.Height);
            skullBottomOriginOffset = new Vector2(skullBottomSource.Width/2.0f, 18);

            // Vertical correction for screens whose real height differs from the virtual height,
            // with the virtual height capped at 768. With a virtual height of 768 and a real
            // height of 600, the shift is -0.5 × 168 = -84, moving the markers up 84 pixels.
            Vector2 modifyFloats = new Vector2(0, -0.5f*(Math.Min(768, Manager.ScreenManager.VirtualScreenSize.Y) - Manager.ScreenManager.RealScreenSize.Y));

            // Only slides 13 to 20 are shifted, the same range forceSkillTree reports. Each of
            // those slides has Targets1, while Targets2 is optional. The shift is applied once, in
            // the constructor, so it is not redone when the tutorial is replayed.
            for (int i = 13; i <= 20; i++) {
                for (int j = 0; j < slides[i].Targets1.Length; j++) {
                    slides[i].Targets1[j] += modifyFloats;
                }

                if(slides[i].Targets2 != null)
                for (int j = 0; j < slides[i].Targets2.Length; j++) {
                    slides[i].Targets2[j] += modifyFloats;
                }
            }

            // Three looping sine animations for the markers and one fade, all advanced in update.
            transparency =
                new InterpolationStack(Interpolation.Style.Sine, 0.4f, 0.02f, 1, 0.4f);
            skullBottomOffset = new InterpolationStack(Interpolation.Style.Sine, 0, 0.05f, 1, 0);
            positionOffset =new InterpolationStack(Interpolation.Style.Sine, 0, 0.01f, 1);
            fade = new Interpolation(0, 0.03f, 1);
        }

        /// <summary>
        /// Replays the tutorial from slide 0 whatever the saved option says, and locks the player
        /// camera again.
        /// </summary>
        public void showTutorial() {
            reset();
            active = true;
            Manager.ScreenManager.PlayerCameraMovementEnabled = false;
        }

        /// <summary>
        /// Rewinds to slide 0, restarts the fade and clears every slide's recorded click. The
        /// current box is hidden and slide 0's box is shown again.
        /// </summary>
        public void reset() {
            if (currentSlide < slides.Length && slides[currentSlide].Box != null) {
                slides[currentSlide].Box._Visible = false;
            }
            currentSlide = 0;
            if (slides[currentSlide].Box != null) {
                slides[currentSlide].Box._Visible = true;
            }
            fade.reset();
            foreach (Slide slide in slides) {
                slide.reset();
            }
        }

        /// <summary>
        /// True only while active and on slides 13 to 20, the range whose markers were shifted in
        /// the constructor.
        /// </summary>
        public bool forceSkillTree() {
            return active && currentSlide >= 13 && currentSlide <= 20;
        }

        /// <summary>
        /// Hides the current box, moves the index forward and either prepares the new slide or
        /// closes the tutorial when the index passes the end. It is called from key input, button
        /// clicks and the notify methods.
        /// </summary>
        public void nextSlide() {
            if (slides[currentSlide].Box != null) {
                slides[currentSlide].Box._Visible = false;
            }

            // After this line currentSlide can equal slides.Length; the branch below is what keeps
            // that index from being used here.
            currentSlide++;

            if (currentSlide < slides.Length) {
                // The camera is moved to the slide's target only when BigScreenY is false.
                if (!Manager.ScreenManager.BigScreenY) {
                    Manager.ScreenManager.CameraTarget = slides[currentSlide].CameraTarget;
                }

                if (slides[currentSlide].Box != null) {
                    slides[currentSlide].Box._Visible = true;
                }

                // Box alpha and button alpha are set to zero, so the new slide starts invisible
                // and update fades it in from fade.Current.
                slides[currentSlide].Box.Transparency = 0.0f;

                if (slides[currentSlide].Buttons != null) {
                    foreach (Button button in slides[currentSlide].Buttons) {
                        button.VisualPart.TextureColor = new Color(1f, 1f, 1f, 0f);
                    }
                }
            }
            else {
                // Past the last slide: camera movement is unlocked, the tutorial goes inactive and
                // the option is cleared.
                closeTutorial();
            }

            // Restarted in both branches, so the next slide, or a later replay, begins its fade
            // afresh.
            fade.reset();
        }

        /// <summary>
        /// Per-frame step, skipped while inactive or while a menu or dialog is shown. The order is:
        /// key advance, fade, marker animations, the slide 1 markers, then the box and buttons,
        /// with the click check last so it sees clicks handled in this same frame.
        /// </summary>
        public void update(GameTime gameTime) {
            if (active && !Manager.GuiManager.MenuOrDialogVisible) {
                if (Manager.InputManager.isActive(InputManagerImpl.ActionName.Next)) {
                    // Next advances only on slides with empty subtext, plus slide 0. Slides whose
                    // subtext asks for an action must be left through their notify method.
                    if (slides[currentSlide].SubText == "" || currentSlide == 0) {
                        nextSlide();
                    }
                }

                // Updated after a possible slide change, so a slide entered this frame already
                // gets its first fade value.
                fade.update(gameTime);

                // Guards the fade write against an index that nextSlide has pushed past the end.
                if (currentSlide < slides.Length) {
                    slides[currentSlide].Box.Transparency = fade.Current;

                    if (slides[currentSlide].Buttons != null) {
                        foreach (Button button in slides[currentSlide].Buttons) {
                            button.VisualPart.TextureColor = new Color(1, 1, 1, fade.Current);
                        }
                    }
                }

                transparency.update(gameTime);
                skullBottomOffset.update(gameTime);
                positionOffset.update(gameTime);

                // The markers on slide 1 follow the skeleton king, so they are rebuilt from its
                // current position and size every frame. The constructor's null for that slide is
                // replaced on the first update.
                Vector2 skeletonKingPosition = Manager.MapManager.SkeletonKing.BodilyPart.Position;
                Vector2 skeletonKingSize = Util.pointToVector2(Manager.MapManager.SkeletonKing.BodilyPart.Size);

                // Six points circle the king's bounds: top centre, upper right, middle right,
                // bottom centre, middle left and upper left. Each sits 10 to 27 pixels outside the
                // bounds.
                slides[1].Targets1 = new[] {
                    new Vector2(skeletonKingPosition.X + skeletonKingSize.X/2, skeletonKingPosition.Y - 25),
                    new Vector2(skeletonKingPosition.X + skeletonKingSize.X + 20, skeletonKingPosition.Y + 10),
                    new Vector2(skeletonKingPosition.X + skeletonKingSize.X + 16, skeletonKingPosition.Y + skeletonKingSize.Y/2 + 15),
                    new Vector2(skeletonKingPosition.X + skeletonKingSize.X/2, skeletonKingPosition.Y + skeletonKingSize.Y + 10),
                    new Vector2(skeletonKingPosition.X - 23, skeletonKingPosition.Y + skeletonKingSize.Y/2 + 15),
                    new Vector2(skeletonKingPosition.X - 27, skeletonKingPosition.Y + 10)
                };

                if (slides[currentSlide].Box != null) {
                    slides[currentSlide].Box.update(gameTime);
                }

                // Slides without buttons skip the click check entirely and advance only by key or
                // notification.
                if (slides[currentSlide].Buttons != null) {
                    foreach (Button button in slides[currentSlide].Buttons) {
                        button.update(gameTime);
                    }

                    // All buttons are updated before any of them handles input.
                    foreach (Button button in slides[currentSlide].Buttons) {
                        button.handleInputs(gameTime);
                    }

                    // Acts on the click recorded by clickEvent during handleInputs just above.
                    checkClickEvents(currentSlide, slides[currentSlide].ClickedButton);
                }
            }
        }

        /// <summary>
        /// Draws markers first, then the box, then the buttons. It does nothing while inactive.
        /// </summary>
        public void draw(GameTime gameTime) {
            if (active) {
                if (slides[currentSlide].Targets1 != null) {
                    drawSkullTargets(slides[currentSlide].Targets1);
                }

                if (slides[currentSlide].Targets2 != null) {
                    drawSkullTargets(slides[currentSlide].Targets2);
                }

                if (slides[currentSlide].Box != null) {
                    slides[currentSlide].Box.doDraw(gameTime);
                }

                if (slides[currentSlide].Buttons != null) {
                    foreach (Button button in slides[currentSlide].Buttons) {
                        button.doDraw(gameTime);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one marker per target. Each marker is pushed toward the next point of the outline,
        /// so the markers travel along its edges together.
        /// </summary>
        private void drawSkullTargets(Vector2[] targets) {
            if (targets != null) {
                for (int i = 0; i < targets.Length; i++) {
                    // The last point's path leads back to the first, which closes the outline.
                    Vector2 path = getPath(slides[currentSlide], i, targets);
                    // The offset is the full path scaled by positionOffset.Current. For points
                    // (0,0) and (10,0) with Current 0.5, the first marker is drawn at (5,0).
                    drawSkull(targets[i] +
                              new Vector2(path.X * positionOffset.Current, path.Y * positionOffset.Current));
                }
            }
        }

        /// <summary>
        /// Slide 12 asks the player to open the barracks skill menu; the call is ignored on any
        /// other slide, so repeated or early calls do nothing.
        /// </summary>
        public void notifySkillMenuOpening() {
            if (currentSlide == 12) {
                nextSlide();
            }
        }

        /// <summary>
        /// Advances past slide 13, the skill lottery step, and does nothing on any other slide.
        /// </summary>
        public void notifyLotteryClick() {
            if (currentSlide == 13) {
                nextSlide();
            }
        }

        /// <summary>
        /// Advances past slide 14, the drag-and-drop step, and does nothing on any other slide.
        /// </summary>
        public void notifySkillSlotted() {
            if (currentSlide == 14) {
                nextSlide();
            }
        }

        /// <summary>
        /// Advances past slide 15, the rank-up step, and does nothing on any other slide.
        /// </summary>
        public void notifySkillRankedTo5() {
            if (currentSlide == 15) {
                nextSlide();
            }
        }

        /// <summary>
        /// Slide 23 is the last one, so advancing from it runs closeTutorial through nextSlide.
        /// </summary>
        public void notifyUnpause() {
            if (currentSlide == 23) {
                nextSlide();
            }
        }

        /// <summary>
        /// Button 0 always advances. Button 1 only matters on slide 0, where it is Skip and closes
        /// the tutorial without visiting the rest.
        /// </summary>
        private void checkClickEvents(int slide, int button) {
            if (button == 0) {
                nextSlide();
            }

            // Uses the slide index passed in; this call always receives the index that was current
            // before any advance in the same frame.
            if (slide == 0 && button == 1) {
                closeTutorial();
            }
        }

        /// <summary>
        /// Ends the tutorial and clears the saved option, so only showTutorial can bring it back.
        /// </summary>
        public void closeTutorial() {
            Manager.ScreenManager.PlayerCameraMovementEnabled = true;
            active = false;
            Manager.Opts.Tutorial = false;
        }

        /// <summary>
        /// The vector from a target to the next one in the outline, used as the direction each
        /// marker moves.
        /// </summary>
        private Vector2 getPath(Slide slide, int index, Vector2[] targets) {
            return getFollower(slide, index, targets) - targets[index];
        }

        /// <summary>
        /// Returns the next target, wrapping from the last index to 0. With one target, a marker
        /// follows itself and its path is zero.
        /// </summary>
        private Vector2 getFollower(Slide slide, int index, Vector2[] targets) {
            int nextIndex = index + 1;
            // Wraps to the first target so the outline forms a loop.
            if (nextIndex >= targets.Length) {
                nextIndex = 0;
            }
            return targets[nextIndex];
        }

        /// <summary>
        /// Draws the marker as two sprites at the same point, both at half scale, with the alpha
        /// from transparency and 20 as the last argument.
        /// </summary>
        private void drawSkull(Vector2 position) {
            // The upper sprite uses skullTopOriginOffset, so it hangs above the point with its
            // bottom centre on it.
            Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                position, skullTopSource, new Color(1, 1, 1, transparency.Current), 0, skullTopOriginOffset,
                new Vector2(0.5f, 0.5f), SpriteEffects.None, 20);
            // The lower sprite's origin is raised by 7 × skullBottomOffset.Current, which moves it
            // up and down against the upper sprite as that animation loops.
            Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                position, skullBottomSource, new Color(1, 1, 1, transparency.Current), 0,
                skullBottomOriginOffset + new Vector2(0, -7*skullBottomOffset.Current), new Vector2(0.5f, 0.5f), SpriteEffects.None,
                20);
        }
    }
}
