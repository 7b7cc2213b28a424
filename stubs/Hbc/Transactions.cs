// Stand-in for the transaction support of the product's data layer: changes to the in-memory stores
// apply at once, so a write transaction has nothing left to commit when it is disposed.
using System;

namespace TorneTec.Hbc.Data.Interfaces
{
    public interface ITransactionAspect
    {
        IDisposable CreateWriteTransaction(string name);
    }

    public class TransactionAspect : ITransactionAspect
    {
        public IDisposable CreateWriteTransaction(string name) => new Transaction();

        private class Transaction : IDisposable
        {
            public void Dispose() { }
        }
    }
}

namespace TorneTec.Hbc.Data.Helpers.Helpers
{
    using TorneTec.Hbc.Data.Interfaces;

    public static class TransactionHelper
    {
        /// <summary>Opens a write transaction on the aspect; committed when disposed.</summary>
        public static IDisposable CreateWriteTransaction(ITransactionAspect aspect, string name, bool commitOnDispose) => aspect.CreateWriteTransaction(name);
    }
}
