namespace Aquaponics.Character
{
    /// <summary>
    /// Names of animator parameters, and the comment on each one says which kind of value it takes.
    /// </summary>
    public enum EAnimationParameter
    {
        /// <summary>
        /// None Animation
        /// </summary>
        None,
        /// <summary>
        /// An animation value. (float)
        /// </summary>
        Speed,
        /// <summary>
        /// An animation value. (float)
        /// </summary>
        MotionSpeed,
        /// <summary>
        /// Draw object by two hand above hip.
        /// </summary>
        CarryTwoHand,
        /// <summary>
        /// Use left hand to carry an object.
        /// </summary>
        CarryLeftHand,
        /// <summary>
        /// Use right hand to carry an object.
        /// </summary>
        CarryRightHand,
        /// <summary>
        /// An animation value. (None)
        /// </summary>
        ExtendRightHand,
        /// <summary>
        /// Take an object another hand.
        /// </summary>
        TakeObjectOtherHand,
        /// <summary>
        /// An animation value. (float)
        /// </summary>
        ArmAngle,
        /// <summary>
        /// An animation value. (None)
        /// </summary>
        Sad,
        /// <summary>
        /// An animation value. (None)
        /// </summary>
        Working,
        /// <summary>
        /// An animation value. (None)
        /// </summary>
        ShakingHeadNo,

        /// <summary>
        /// Draw object by two hand under hip.
        /// </summary>
        CarryTwoHandBottom
    }
}
