/*
 * Contract for one processing stage that acts on an item in place.
 */
namespace garraRio.FeePayment
{
    public interface Processor
    {
        void Process(IItem item);
    }
}
