/*
 * Maps the five priority tag strings to the numbers 1 to 5. Any other string, null included, falls
 * to the default and gets 99, which is higher than every named priority.
 */
namespace Aquaponics.InteractableSystem
{
    public static class InteractablePriority
    {
        public const string PRIORITY_1 = "IS-Priority1";
        public const string PRIORITY_2 = "IS-Priority2";
        public const string PRIORITY_3 = "IS-Priority3";
        public const string PRIORITY_4 = "IS-Priority4";
        public const string PRIORITY_5 = "IS-Priority5";

        public static int getPriorityNumber(string _priority)
        {
            switch (_priority)
            {
                case PRIORITY_1:
                    {
                        return 1;
                    }

                case PRIORITY_2:
                    {
                        return 2;
                    }

                case PRIORITY_3:
                    {
                        return 3;
                    }

                case PRIORITY_4:
                    {
                        return 4;
                    }

                case PRIORITY_5:
                    {
                        return 5;
                    }

                default:
                    {
                        return 99;
                    }
            }
        }
    }
}
