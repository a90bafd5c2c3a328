/*
 * Declares an empty internal account class with no members or behavior.
 */
namespace PayamakDAL.Entity {
    class SMSNet_Account {
    }
}
