/*
 * Plain data holder pairing an integer nOnce with a UTC creation time.
 */
using System;

namespace SyriRen.Evrotec.RemoteServices
{
    public class Ticket
    {
        public int nOnce;
        public DateTime utcCreated;
    }
}
