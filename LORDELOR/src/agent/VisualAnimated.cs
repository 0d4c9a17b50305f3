/*
 * Animates a Visual by replacing its Source rectangle each frame with the current frame of one of
 * several animation rows. Rows are stored in an array indexed by their Id, and rows without an Id
 * get the lowest free indices. Only the row at currentRowIndex is advanced in update, and its
 * FrameSource is copied into Source for the inherited doDraw. animate is the only call that
 * changes that index; the other controls act on a row without switching to it.
 */
using LORDELOR.agent.visual;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.agent
{
    public class VisualAnimated : Visual
    {
        private Row[] rows;
        private int currentRowIndex;

        private Row currentRow
        {
            get { return this.rows[this.currentRowIndex]; }
        }

        public int CurrentRowIndex
        {
            get { return this.currentRowIndex; }
        }

        public bool IsAnimating
        {
            get
            {
                // True when any row is active, not only the current one; an empty row set gives
                // false.
                foreach (Row row in this.rows)
                {
                    if (row.Active)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public VisualAnimated(Row[] rows, BasicProperties basicProperties)
            : base(basicProperties)
        {
            this.init(rows);
        }

        public VisualAnimated(Row[] rows, BasicProperties basicProperties, PositionProperties positionProperties)
            : base(basicProperties, positionProperties)
        {
            this.init(rows);
        }

        public VisualAnimated(Row[] rows, BasicProperties basicProperties, EffectProperties effectProperties)
            : base(basicProperties, effectProperties)
        {
            this.init(rows);
        }

        public VisualAnimated(Row[] rows, BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties)
            : base(basicProperties, positionProperties, effectProperties)
        {
            this.init(rows);
        }

        /// <summary>
        /// Explicit Ids must lie in 0 to rows.Length - 1. For example, Ids 2, -1, 0 leave index 1
        /// free, so the second row receives Id 1 and the rows end up in slots 0, 1, 2. Assigned Ids
        /// are written into the passed rows.
        /// </summary>
        private void init(Row[] rows)
        {
            this.rows = new Row[rows.Length];
            List<int> alreadyDone = new List<int>();
            foreach (Row row in rows)
            {
                if (row.Id >= 0)
                {
                    alreadyDone.Add(row.Id);
                }
            }
            List<int> remaining = new List<int>();
            for (int i = 0; i < rows.Length; i++)
            {
                if (!alreadyDone.Contains(i))
                {
                    remaining.Add(i);
                }
            }
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i].Id < 0)
                {
                    // Takes the lowest index not claimed by an explicit Id. If two rows share an
                    // explicit Id, the later one overwrites the earlier in the same slot and
                    // another slot stays empty.
                    rows[i].Id = remaining.First();
                    remaining.RemoveAt(0);
                }
                this.rows[rows[i].Id] = rows[i];
            }
            this.currentRowIndex = 0;
        }

        /// <summary>
        /// Stops every row before starting the requested one, so only that row has been started,
        /// and makes it the row that update advances.
        /// </summary>
        public void animate(int rowIndex)
        {
            foreach (Row row in this.rows)
            {
                row.stop();
            }
            this.rows[rowIndex].animate();
            this.currentRowIndex = rowIndex;
        }

        /// <summary>
        /// Does not stop other rows or change currentRowIndex, so unless rowIndex is already
        /// current, the started row is neither advanced nor shown by update.
        /// </summary>
        public void animateIfNotAlready(int rowIndex)
        {
            if (!this.rows[rowIndex].Active)
            {
                this.rows[rowIndex].animate();
            }
        }

        public void stop(int rowIndex)
        {
            this.rows[rowIndex].stop();
        }

        public void stopAll()
        {
            foreach (Row row in this.rows)
            {
                row.stop();
            }
        }

        public void resume(int rowIndex)
        {
            this.rows[rowIndex].resume();
        }

        public void loop(int rowIndex)
        {
            this.rows[rowIndex].loop();
        }

        public void unloop(int rowIndex)
        {
            this.rows[rowIndex].unloop();
        }

        public void followedBy(int rowIndex, Row follower)
        {
            this.rows[rowIndex].followedBy(follower);
        }

        public void followedBy(int rowIndex, int rowFollowerIndex)
        {
            this.rows[rowIndex].followedBy(this.rows[rowFollowerIndex]);
        }

        public int getAnimationLength(int rowIndex)
        {
            return this.rows[rowIndex].AnimationLength;
        }

        /// <summary>
        /// Source is overwritten every frame from the current row, so a Source set from outside
        /// lasts only until the next update.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            this.rows[this.currentRowIndex].update(gameTime);
            this.Source = this.rows[this.currentRowIndex].FrameSource;
        }

        /// <summary>
        /// Cloned rows keep their Ids, so init rebuilds the same order; the clone starts with row 0
        /// current.
        /// </summary>
        public override Visual clone()
        {
            Row[] clonedRows = new Row[this.rows.Length];
            for (int i = 0; i < clonedRows.Length; i++)
            {
                clonedRows[i] = this.rows[i].clone();
            }
            VisualAnimated visiClone = new VisualAnimated(clonedRows,
                    this.basicProperties.clone(),
                    this.positionProperties.clone(),
                    this.effectProperties.clone());
            return visiClone;
        }
    }
}
