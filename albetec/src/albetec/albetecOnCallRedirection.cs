using System;

namespace albetec
{
    /*! *
         *  \brief Callback provides the next forwarded to address.

              \param sender The system interface.
              \param iri The forward to SIP URI.
              \param count The number of forwards.
              \param context A context.
              \return void
         */
    public delegate void albetecOnCallRedirection(albetecCall sender, string iri, Int64 count, object context);
}
