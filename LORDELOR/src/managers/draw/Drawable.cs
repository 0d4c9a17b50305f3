/*
 * Base type for draw entries tagged by DrawType; DrawBatchOperation is the Operation entry and
 * carries a BlendState.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw
{
    public class Drawable
    {
        public enum Type { Texture, String, Extern, Operation }

        public Type DrawType;


        /// <summary>
        /// Protected, so only subclasses create entries, each setting DrawType itself.
        /// </summary>
        protected Drawable() { }
    }

    public class DrawBatchOperation : Drawable
    {
        public BlendState BatchBlendState;


        public DrawBatchOperation(BlendState batchBlendState)
        {
            this.DrawType = Type.Operation;
            this.BatchBlendState = batchBlendState;
        }
    }
}
