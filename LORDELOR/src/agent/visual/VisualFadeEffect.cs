using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent.visual
{
    public class VisualFadeEffect : VisualEffect
    {
        private Interpolation fade;
        private float speed;
        private Color originalColor;
        private bool fadeOut;
        private bool active;

        private OnStart onStartMethod;
        public delegate void OnStart();
        private OnFinish onFinishMethod;
        public delegate void OnFinish();

        public bool FadeOut { get { return fadeOut; } }
        public bool Active { get { return active; } }

        /// <summary>
        /// This effect fades the visual, depending on if it fades out or fades it in
        /// </summary>
        /// <param name="fadeSpeed">duration of the fading effect</param>
        /// <param name="fadeOut">fade out if true, else fade in</param>
        public VisualFadeEffect(float fadeSpeed, bool fadeOut)
        {
            init(fadeSpeed, fadeOut, null, null);
        }

        /// <summary>
        /// This effect fades the visual, depending on if it fades out or fades it in
        /// </summary>
        /// <param name="fadeSpeed">duration of the fading effect</param>
        /// <param name="fadeOut">fade out if true, else fade in</param>
        /// <param name="onStartMethod">a method that will be called when the effect starts</param>
        /// <param name="onFinishMethod">a method that will be called then the effect ends</param>
        public VisualFadeEffect(float fadeSpeed, bool fadeOut, OnStart onStartMethod, OnFinish onFinishMethod)
        {
            init(fadeSpeed, fadeOut, onStartMethod, onFinishMethod);
        }

        private void init(float fadeSpeed, bool fadeOut, OnStart onStartMethod, OnFinish onFinishMethod)
        {
            this.speed = fadeSpeed;
            this.fadeOut = fadeOut;
            active = false;
            this.onStartMethod = onStartMethod;
            this.onFinishMethod = onFinishMethod;
        }

        public override void reset()
        {
            base.reset();
            if (fade != null) fade.reset();
            active = false;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (active)
            {
                fade.update(gameTime);
                if (fade.IsEnded)
                {
                    active = false;
                    holder.TextureColor = Util.clone(originalColor);

                    if (onFinishMethod != null) onFinishMethod();
                }
                holder.TextureColor = new Color(holder.TextureColor.R, holder.TextureColor.G, holder.TextureColor.B, (byte)(fade.Current * 255));
            }
        }

        public override void showEffect()
        {
            base.showEffect();
            originalColor = Util.clone(holder.TextureColor);
            active = true;
            if (fadeOut)
            {
                fade = new Interpolation(1f, speed, 0f);
                holder.TextureColor = new Color(originalColor.R, originalColor.G, originalColor.B, (byte)255);
            }
            else
            {
                fade = new Interpolation(0f, speed, 1f);
                holder.TextureColor = new Color(originalColor.R, originalColor.G, originalColor.B, (byte)0);
            }
            if (onStartMethod != null) onStartMethod();
        }

        public override void hideEffect()
        {
            base.hideEffect();
            active = false;
        }

        public override VisualEffect clone()
        {
            return new VisualFadeEffect(speed, fadeOut, onStartMethod, onFinishMethod);
        }
    }
}
