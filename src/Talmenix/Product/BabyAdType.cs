/*
 * Declares BabyAdType, an empty class with no members.
 */
namespace Talmenix.Product {

    public class BabyAdType {
    }
}
