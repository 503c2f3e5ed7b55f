using System;

namespace CydaNia.Diagnostics
{
    public class PolicyServerException : Exception
    {
        public PolicyServerException(PSException code)
            : base(code.ToString())
        {
            Code = code;
        }

        public PSException Code { get; private set; }
    }
}
