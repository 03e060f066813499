/*
 * Key strings for employee action parameters such as target, box and growbed positions and ids;
 * code writing a parameter and code reading it must use the same key, since a mismatch finds
 * nothing.
 */
namespace Hydroponic.EmployeeSystem
{
    internal static class EmployeeActionAttribute
    {
        public const string TARGET_POSITION = "target_position";
        public const string TARGET_ROTATION = "target_rotation";
        public const string BOX_POSITION = "box_position";
        public const string BOX_ID = "box_id";
        public const string GROWBED_ID = "growbed_id";
        public const string GROWBED_POSITION = "growbed_position";
        public const string PUT_BOX_POSITION = "put_box_position";
        /// <summary>
        /// Put-box keys come as a position and rotation pair, like the move-box keys below.
        /// </summary>
        public const string PUT_BOX_ROTATION = "put_box_rotation";
        public const string MOVE_BOX_POSITION = "move_box_position";
        public const string MOVE_BOX_ROTATION = "move_box_rotation";
    }
}
