/*
 * Removes an animated sprite from its manager once its animation stops, checking every tick after
 * registration adds it to the process list.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    class OneShotComponent : TorqueComponent, ITickObject
    {
        private T2DAnimatedSprite _sprite;

        public void ProcessTick(Move move, float elapsed)
        {
            if (!_sprite.IsAnimationPlaying)
            {
                this.Owner.Manager.Unregister(this.Owner);
            }
        }

        public void InterpolateTick(float k)
        {
        }

        protected override bool _OnRegister(TorqueObject owner)
        {

            if (!base._OnRegister(owner))
                return false;

            // Registration fails for any owner that is not an animated sprite, so _sprite is set
            // before the tick callback is added.
            if (!(this.Owner is T2DAnimatedSprite))
                return false;

            _sprite = this.Owner as T2DAnimatedSprite;
            ProcessList.Instance.AddTickCallback(this.Owner, this);
            return true;
        }
    }
}
