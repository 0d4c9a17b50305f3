/*
 * Runs a dialogue of TextBoxes, one visible at a time, chosen by a position in the textBoxes
 * array. checkOkay is the confirm step: it completes the current box when progress may be skipped.
 * Once the box is fully shown, it evaluates the box's option and moves to a follower. The follower
 * comes from the Hierarchie by box id and option id, or is the next array entry when no Hierarchie
 * is given. Moving fires the new box's AppearingCall, then the old box's ClosingCall. With no
 * follower, the conversation hides and rewinds to the first box.
 */
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.managers.gui.textbox
{
    public class TextConversation : InterfaceElement
    {
        public bool ProgressSkipable;

        /// <summary>
        /// _textBoxPointer is a position in textBoxes, not a TextboxId; box ids are matched
        /// separately in jumpToFollower.
        /// </summary>
        private int _textBoxPointer;
        private TextBox[] textBoxes;
        /// <summary>
        /// hierarchie may be null, in which case boxes follow each other in array order.
        /// </summary>
        private Hierarchie hierarchie;
        private int conversationId;

        private TextBox currentTextBox { get { return textBoxes[textBoxPointer]; } }
        /// <summary>
        /// Setting the pointer to exactly textBoxes.Length rewinds through reset, which also hides
        /// the conversation; any other value passes through Util.forceInt with bounds 0 and Length
        /// - 1.
        /// </summary>
        private int textBoxPointer { get { return _textBoxPointer; } set { if (value == textBoxes.Length) { reset(); return; } _textBoxPointer = Util.forceInt(value, 0, textBoxes.Length - 1); } }
        public int ConversationId { get { return conversationId; } }

        public TextConversation(int id, List<TextBox> textes, Hierarchie hierarchie, bool progressSkipable)
            : base("conversation_" + id, null, null, null)
        {
            init(id, textes, progressSkipable, hierarchie);
        }

        public TextConversation(int id, List<TextBox> textes, List<HierarchieEntry> hierarchieEntries, bool progressSkipable)
            : base("conversation_" + id, null, null, null)
        {
            init(id, textes, progressSkipable, new Hierarchie(hierarchieEntries));
        }

        public TextConversation(int id, TextConfiguration config, List<TextBox> textes)
            : base("conversation_" + id, null, null, null)
        {
            init(id, textes, config.ProgressSkipable, null);
        }

        public TextConversation(int id, TextConfiguration config, List<TextBox> textes, Hierarchie hierarchie)
            : base("conversation_" + id, null, null, null)
        {
            init(id, textes, config.ProgressSkipable, hierarchie);
        }

        public TextConversation(int id, TextConfiguration config, List<TextBox> textes, List<HierarchieEntry> hierarchieEntries)
            : base("conversation_" + id, null, null, null)
        {
            init(id, textes, config.ProgressSkipable, new Hierarchie(hierarchieEntries));
        }

        /// <summary>
        /// Pushes the configuration into every box and copies its ProgressSkipable flag.
        /// </summary>
        public void applyConfiguration(TextConfiguration config)
        {
            ProgressSkipable = config.ProgressSkipable;
            foreach (TextBox box in textBoxes)
            {
                box.applyConfiguration(config);
            }
        }

        private void init(int id, List<TextBox> textes, bool progressSkipable, Hierarchie hierarchie)
        {
            conversationId = id;
            this.hierarchie = hierarchie;
            ProgressSkipable = progressSkipable;
            // The list is copied into an array, so later additions or removals on the list do not
            // reach the conversation.
            textBoxes = new TextBox[textes.Count];
            for (int i = 0; i < textes.Count; i++)
            {
                textBoxes[i] = textes.ElementAt(i);
            }
            // After init the conversation is hidden at the first box; show has to be called to
            // display it.
            reset();
        }

        public override void reset()
        {
            visible = false;
            // Writes the backing field directly, bypassing the setter's end check and
            // Util.forceInt.
            _textBoxPointer = 0;
        }

        public override void show()
        {
            visible = true;
        }

        public override void hide()
        {
            visible = false;
        }

        /// <summary>
        /// Handles a confirm input. An unfinished box is set fully progressed only if
        /// ProgressSkipable. A finished box with options moves on only when the evaluated option is
        /// active. A finished box without options moves on without an option id.
        /// </summary>
        public void checkOkay()
        {
            if (currentTextBox.IsFullyProgressed)
            {
                if (currentTextBox.HasOptions)
                {
                    evaluateOption();
                    if (evaluatedOptionIsActive())
                    {
                        jumpToFollower(true);
                    }
                }
                else
                {
                    jumpToFollower(false);
                }
            }
            else if (ProgressSkipable)
            {
                currentTextBox.setFullyProgressed();
            }
        }

        /// <summary>
        /// Does nothing when the current box id is negative or, for option moves, when the
        /// evaluated option id is negative.
        /// </summary>
        private void jumpToFollower(bool useOption)
        {
            int currentId = currentTextBox.TextboxId;
            int optionId = -1;
            if (useOption)
            {
                optionId = evaluatedOptionId();
            }

            if (currentId >= 0)
            {
                if (!useOption || (useOption && optionId >= 0))
                {
                    TextBox boxBefore = currentTextBox;
                    // With a Hierarchie, the follower comes from getFollower(current id, option
                    // id). Without one, it is the id of the next array entry, or -1 after the last
                    // box. Example: with ids 3, 7, 9 and the pointer at 1, the follower is 9.
                    int followerId = hierarchie != null
                        ? hierarchie.getFollower(currentId, optionId)
                        : (textBoxPointer + 1 < textBoxes.Length ? textBoxes[textBoxPointer + 1].TextboxId : -1);

                    if (followerId >= 0)
                    {
                        // The follower is found by TextboxId with a linear search. The first box
                        // with that id becomes current and gets reset(true) before its
                        // AppearingCall fires.
                        for (int i = 0; i < textBoxes.Length; i++)
                        {
                            if (textBoxes[i].TextboxId == followerId)
                            {
                                textBoxPointer = i;
                                currentTextBox.reset(true);
                                break;
                            }
                        }

                        if (currentTextBox.AppearingCall != null)
                            currentTextBox.AppearingCall(this, currentTextBox);
                    }
                    else
                    {
                        // A negative follower ends the conversation: it is hidden and back at the
                        // first box.
                        hide();
                        reset();
                    }

                    // The closing callback of the box left behind runs after the new box's
                    // appearing callback, and also when the conversation has ended. It receives
                    // that box's evaluated option id.
                    if (boxBefore.ClosingCall != null)
                        boxBefore.ClosingCall(this, boxBefore, boxBefore.evaluatedOptionId());
                }
            }
        }

        public override void update(GameTime gameTime)
        {
            // Only the current box is updated; the others are left untouched.
            textBoxes[textBoxPointer].update(gameTime);
        }

        public override void doDraw(GameTime gameTime)
        {
            if (visible)
            {
                textBoxes[textBoxPointer].doDraw(gameTime);
            }
        }

        /// <summary>
        /// This and the following variant and option methods act on the current box only; other
        /// boxes keep their own variants.
        /// </summary>
        public void changeVariantTo(int sectionIndex, int variantIndex)
        {
            if (currentTextBox != null)
            {
                currentTextBox.changeVariantTo(sectionIndex, variantIndex);
            }
        }

        public void changeVariantToFirst(int sectionIndex)
        {
            if (currentTextBox != null)
            {
                currentTextBox.changeVariantToFirst(sectionIndex);
            }
        }

        public void changeVariantToLast(int sectionIndex)
        {
            if (currentTextBox != null)
            {
                currentTextBox.changeVariantToLast(sectionIndex);
            }
        }

        public void changeVariantToNext(int sectionIndex)
        {
            if (currentTextBox != null)
            {
                currentTextBox.changeVariantToNext(sectionIndex);
            }
        }

        public void changeVariantToPrevious(int sectionIndex)
        {
            if (currentTextBox != null)
            {
                currentTextBox.changeVariantToPrevious(sectionIndex);
            }
        }

        public void changeVariantToRelative(int sectionIndex, int variantOffset)
        {
            if (currentTextBox != null)
            {
                currentTextBox.changeVariantToRelative(sectionIndex, variantOffset);
            }
        }

        public void rotateVariantOfSections(bool rotateLeft)
        {
            if (currentTextBox != null)
            {
                currentTextBox.rotateVariantOfSections(rotateLeft);
            }
        }

        public void evaluateOption()
        {
            if (currentTextBox != null)
            {
                currentTextBox.evaluateOption();
            }
        }

        public bool evaluatedOptionIsActive()
        {
            bool result = false;

            if (currentTextBox != null)
            {
                result = currentTextBox.evaluatedOptionIsActive();
            }

            return result;
        }

        public int evaluatedOptionId()
        {
            int result = -1;

            if (currentTextBox != null)
            {
                result = currentTextBox.evaluatedOptionId();
            }

            return result;
        }

        /// <summary>
        /// textBoxId here is an array position, not the TextboxId used for followers. With ids 3,
        /// 7, 9, position 1 targets the box with id 7.
        /// </summary>
        public void assignDelegationToTextBox(int textBoxId, TextBox.DelegateAppeared call)
        {
            textBoxes[textBoxId].AppearingCall = call;
        }

        public void assignDelegationToTextBox(int textBoxId, TextBox.DelegateClosed call)
        {
            textBoxes[textBoxId].ClosingCall = call;
        }

        /// <summary>
        /// Every box gets the same position, so whichever box becomes current appears in the same
        /// place.
        /// </summary>
        public override void updatePositionInformation(Vector2 position)
        {
            foreach (TextBox textBox in textBoxes)
            {
                textBox.Position = position;
            }
        }
    }
}
