using System;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    // Delegates that ReliableChannelHelper runs with retry: R is the result, P.. the parameters.
    public delegate void ReliableMethodDelegate();
    public delegate R ReliableMethodDelegate<R>();
    public delegate R ReliableMethodDelegate<R, P>(P p0);
    public delegate R ReliableMethodDelegate<R, P1, P2>(P1 p0, P2 p1);
    public delegate R ReliableMethodDelegate<R, P1, P2, P3>(P1 p0, P2 p1, P3 p2);
    public delegate R ReliableMethodDelegate<R, P1, P2, P3, P4>(P1 p0, P2 p1, P3 p2, P4 p3);
    public delegate R ReliableMethodDelegate<R, P1, P2, P3, P4, P5>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4);
    public delegate void ReliableMethodDelegateVoid<P>(P p0);
    public delegate void ReliableMethodDelegateVoid<P1, P2>(P1 p0, P2 p1);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3>(P1 p0, P2 p1, P3 p2);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4>(P1 p0, P2 p1, P3 p2, P4 p3);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9, P11 p10);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9, P11 p10, P12 p11);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9, P11 p10, P12 p11, P13 p12);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9, P11 p10, P12 p11, P13 p12, P14 p13);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9, P11 p10, P12 p11, P13 p12, P14 p13, P15 p14);
    public delegate void ReliableMethodDelegateVoid<P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12, P13, P14, P15, P16>(P1 p0, P2 p1, P3 p2, P4 p3, P5 p4, P6 p5, P7 p6, P8 p7, P9 p8, P10 p9, P11 p10, P12 p11, P13 p12, P14 p13, P15 p14, P16 p15);
    public delegate R ReliableMethodDelegateOut<R, P1, OP2>(P1 p1, out OP2 p2);
}
