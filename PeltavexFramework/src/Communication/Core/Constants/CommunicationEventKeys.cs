/*
 * Groups event key strings by area; each value is the area name, a dot, and the event name.
 */
namespace Peltavex.Framework.Communication.Core.Constants
{
    public static class CommunicationEventKeys
    {
        public static class Education
        {
            public const string EnrollmentCreated = "Education.EnrollmentCreated";
        }
    }
}
