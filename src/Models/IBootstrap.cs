using System;

namespace Ixribex.Wlsc.Models
{
    internal interface IBootstrap : IDisposable
    {
        void Initialzie(string[] args);
    }
}
