/*
 * Result codes for registering a time record: success or the check that failed.
 */
namespace SysaTec
{
    public enum RegisterTimeRecordStatus
    {
        Success = 0,
        ParameterInvalid = 1,
        Exception = 2,
        DoubleActionNotAllowed = 3,
        ShiftNotExist = 4,
        EmployeeNotExist = 5
    }
}
