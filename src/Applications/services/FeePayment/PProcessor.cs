/*
 * Abstract decorator base class that keeps the next Processor and forwards Process to it, so
 * stages can be chained.
 */
namespace garraRio.FeePayment
{
    public abstract class PProcessor : Processor
    {
        private Processor mobjPP;

        public PProcessor(Processor pp)
        {
            this.mobjPP = pp;
        }

        public virtual void Process(IItem item)
        {
            mobjPP.Process(item);
        }
    }
}
