using System;
using Android.Runtime;
/// <summary>
/// Decoding example: PPFFIILLZ_V is two floats, two ints, two object handles and a bool, and it
/// returns void.
/// </summary>
internal delegate void _JniMarshal_PPFFIILLZ_V(IntPtr jnienv, IntPtr klass, float p0, float p1, int p2, int p3, IntPtr p4, IntPtr p5, bool p6);
internal delegate bool _JniMarshal_PPIII_Z(IntPtr jnienv, IntPtr klass, int p0, int p1, int p2);
internal delegate int _JniMarshal_PPI_I(IntPtr jnienv, IntPtr klass, int p0);
internal delegate IntPtr _JniMarshal_PPI_L(IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPI_V(IntPtr jnienv, IntPtr klass, int p0);
/// <summary>
/// J maps to a 64-bit long and L to an IntPtr, so the parameters here are (long, IntPtr) and the
/// result is bool.
/// </summary>
internal delegate bool _JniMarshal_PPJL_Z(IntPtr jnienv, IntPtr klass, long p0, IntPtr p1);
internal delegate int _JniMarshal_PPJ_I(IntPtr jnienv, IntPtr klass, long p0);
internal delegate void _JniMarshal_PPJ_V(IntPtr jnienv, IntPtr klass, long p0);
internal delegate bool _JniMarshal_PPJ_Z(IntPtr jnienv, IntPtr klass, long p0);
internal delegate float _JniMarshal_PPLF_F(IntPtr jnienv, IntPtr klass, IntPtr p0, float p1);
internal delegate int _JniMarshal_PPLI_I(IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate void _JniMarshal_PPLI_V(IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate long _JniMarshal_PPLJ_J(IntPtr jnienv, IntPtr klass, IntPtr p0, long p1);
internal delegate bool _JniMarshal_PPLLILL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2, IntPtr p3, IntPtr p4);
/// <summary>
/// This takes seven object handles and returns one handle. Strings and arrays also cross as L
/// handles, not as managed values.
/// </summary>
internal delegate IntPtr _JniMarshal_PPLLLLLLL_L(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, IntPtr p5, IntPtr p6);
internal delegate int _JniMarshal_PPLLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
internal delegate int _JniMarshal_PPLLL_I(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate long _JniMarshal_PPLLL_J(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate void _JniMarshal_PPLLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate bool _JniMarshal_PPLLL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate IntPtr _JniMarshal_PPLL_L(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate void _JniMarshal_PPLL_V(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLZ_Z(IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1);
internal delegate int _JniMarshal_PPL_I(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate IntPtr _JniMarshal_PPL_L(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPL_V(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate bool _JniMarshal_PPL_Z(IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPZ_V(IntPtr jnienv, IntPtr klass, bool p0);
/// <summary>
/// The PP_ delegates take no Java arguments beyond the two pointers, so only the return letter
/// differs between them.
/// </summary>
internal delegate double _JniMarshal_PP_D(IntPtr jnienv, IntPtr klass);
internal delegate float _JniMarshal_PP_F(IntPtr jnienv, IntPtr klass);
internal delegate int _JniMarshal_PP_I(IntPtr jnienv, IntPtr klass);
internal delegate long _JniMarshal_PP_J(IntPtr jnienv, IntPtr klass);
internal delegate IntPtr _JniMarshal_PP_L(IntPtr jnienv, IntPtr klass);
/// <summary>
/// This is the smallest shape: no Java arguments and no result, which matches a ()V method.
/// </summary>
internal delegate void _JniMarshal_PP_V(IntPtr jnienv, IntPtr klass);
internal delegate bool _JniMarshal_PP_Z(IntPtr jnienv, IntPtr klass);
