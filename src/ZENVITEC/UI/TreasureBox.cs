using UnityEngine;
namespace ZENVITEC { namespace UI {
    /// <summary>
    /// The 3D box model of the opening scene, from the box type's image asset. It carries its own
    /// cameras, the card that shows the reward image, and the three animation stages that
    /// TreasureBoxVariablePanel turns on in turn: A the box appears, B it opens, C the reward.
    /// </summary>
    public class TreasureBox : MonoBehaviour
    {

        [SerializeField]
        Renderer _cardRender;

        [SerializeField]
        Camera _portraitCamera;

        [SerializeField]
        Camera _landscapeCamera;

        [SerializeField]
        GameObject _animationA;

        [SerializeField]
        GameObject _animationB;

        [SerializeField]
        GameObject _animationC;

        [SerializeField]
        float _animationADuration;

        [SerializeField]
        float _animationBDuration;

        // Properties
        public virtual Renderer cardRender
        {
            get{ return _cardRender;}
        }
        public virtual Camera portraitCamera
        {
            get{ return _portraitCamera;}
        }
        public virtual Camera landscapeCamera
        {
            get{ return _landscapeCamera;}
        }
        public virtual GameObject animationA
        {
            get{ return _animationA;}
        }
        public virtual GameObject animationB
        {
            get{ return _animationB;}
        }
        public virtual GameObject animationC
        {
            get{ return _animationC;}
        }
        /// <summary>
        /// Seconds stage A plays before B starts on its own; a tap cuts it short.
        /// </summary>
        public virtual float animationADuration
        {
            get{ return _animationADuration;}
        }
        /// <summary>
        /// Seconds stage B plays before the reward shows; a tap cuts it short.
        /// </summary>
        public virtual float animationBDuration
        {
            get{ return _animationBDuration;}
        }
    }
}}
