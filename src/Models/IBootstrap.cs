using System;

namespace Ixribex.Wlsc.Models
{
    internal interface IBootstrap : IDisposable
    {
        void Initialize(string[] args);
    }
}
