using System;

namespace CrtImplementationDetails
{
    /*! @brief Exception thrown if using OpenMP with unloads of appdomains.
     *
     */
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /* @brief Constructor.
         */
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /*! @brief Constructor.
        */
        public OpenMPWithMultipleAppdomainsException() : base()
        {
        }
    }
}
