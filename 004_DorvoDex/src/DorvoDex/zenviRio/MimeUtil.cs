/*
 * Maps a file name to a MIME type string by taking its extension, dropping the leading dot and
 * looking the rest up in a fixed table that the static constructor fills once. Every key and value
 * in the table comes from LookupString, which reads numbered entries through
 * ResourceStrings.Instance2. So does the fallback returned when nothing matches. The static
 * constructor calls InitializeResources before any of those reads. GetMIMEType is the only public
 * entry point and drives the small internal helpers, which take and return object, so each caller
 * casts results back to string. Any failure during the lookup, including a name with no extension,
 * ends in the same fallback value rather than an exception.
 */
using System;
using System.Collections.Generic;

namespace DorvoDex.zenviRio
{
    /// <summary>
    /// Holds no per-instance state; the one table is shared by all callers, is assigned once as a
    /// static readonly field, and nothing in this class changes its contents after construction.
    /// </summary>
    public static class MimeUtil
    {
        /// <summary>
        /// Keyed by extension without its dot, using the default string comparer, so lookups are
        /// ordinal and case-sensitive: a key does not match the same letters in another case.
        /// Several keys share one value; for example, the keys read from indices 3646, 3684 and
        /// 3696 all map to the string read from 3656.
        /// </summary>
        private static readonly Dictionary<string, string> MimeTypesDictionary;

        /// <summary>
        /// Runs once, before the first use of any static member, including the first call to
        /// GetMIMEType, because an explicit static constructor keeps the type from being
        /// initialized early. If anything in it throws, the runtime raises a
        /// TypeInitializationException at the caller of GetMIMEType, outside that method's try
        /// block, and later uses of the type fail the same way. The NoInlining attribute, here and
        /// on each helper, keeps the JIT from folding these calls into their callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MimeUtil()
        {
            // Called first so that the bootstrap step has already run when the initializer below
            // makes its first LookupString call; placing it after the table would run every lookup
            // ahead of it.
            InitializeResources();
            // The collection initializer calls Add for each pair in order, so two entries whose
            // keys resolve to the same string would throw ArgumentException and fail the whole
            // constructor. Keys must therefore stay distinct after lookup, while values may repeat
            // freely. The value at 3538 appears both as a mapped value here and as the fallback in
            // GetMIMEType, so those extensions give the same result as an unknown one.
            MimeTypesDictionary = new Dictionary<string, string>
            {
                {(string)LookupString(3590), (string)LookupString(3598)},
                {(string)LookupString(3646), (string)LookupString(3656)},
                {(string)LookupString(3684), (string)LookupString(3656)},
                {(string)LookupString(3696), (string)LookupString(3656)},
                {(string)LookupString(3708), (string)LookupString(3718)},
                {(string)LookupString(3742), (string)LookupString(3754)},
                {(string)LookupString(3798), (string)LookupString(3806)},
                {(string)LookupString(3832), (string)LookupString(3842)},
                {(string)LookupString(3876), (string)LookupString(3890)},
                {(string)LookupString(3932), (string)LookupString(3538)},
                {(string)LookupString(3942), (string)LookupString(3952)},
                {(string)LookupString(3974), (string)LookupString(3984)},
                {(string)LookupString(4028), (string)LookupString(4038)},
                {(string)LookupString(4060), (string)LookupString(3538)},
                {(string)LookupString(4074), (string)LookupString(4086)},
                {(string)LookupString(4126), (string)LookupString(4136)},
                {(string)LookupString(4192), (string)LookupString(4202)},
                {(string)LookupString(4240), (string)LookupString(4250)},
                {(string)LookupString(4270), (string)LookupString(4280)},
                {(string)LookupString(4328), (string)LookupString(4338)},
                {(string)LookupString(2856), (string)LookupString(4280)},
                {(string)LookupString(4362), (string)LookupString(4372)},
                {(string)LookupString(4404), (string)LookupString(4372)},
                {(string)LookupString(4416), (string)LookupString(3538)},
                {(string)LookupString(4426), (string)LookupString(3538)},
                {(string)LookupString(4436), (string)LookupString(3538)},
                {(string)LookupString(4446), (string)LookupString(4456)},
                {(string)LookupString(4496), (string)LookupString(4508)},
                {(string)LookupString(4654), (string)LookupString(4666)},
                {(string)LookupString(4812), (string)LookupString(4824)},
                {(string)LookupString(4924), (string)LookupString(4936)},
                {(string)LookupString(5036), (string)LookupString(5046)},
                {(string)LookupString(5088), (string)LookupString(4338)},
                {(string)LookupString(5096), (string)LookupString(5106)},
                {(string)LookupString(5144), (string)LookupString(4280)},
                {(string)LookupString(5154), (string)LookupString(3598)},
                {(string)LookupString(5164), (string)LookupString(5174)},
                {(string)LookupString(5204), (string)LookupString(3538)},
                {(string)LookupString(5214), (string)LookupString(5222)},
                {(string)LookupString(5274), (string)LookupString(5284)},
                {(string)LookupString(5306), (string)LookupString(5318)},
                {(string)LookupString(5354), (string)LookupString(5368)},
                {(string)LookupString(5412), (string)LookupString(5424)},
                {(string)LookupString(5464), (string)LookupString(5474)},
                {(string)LookupString(5512), (string)LookupString(5522)},
                {(string)LookupString(5574), (string)LookupString(5584)},
                {(string)LookupString(6), (string)LookupString(5584)},
                {(string)LookupString(5606), (string)LookupString(5616)},
                {(string)LookupString(5666), (string)LookupString(5676)},
                {(string)LookupString(5704), (string)LookupString(5714)},
                {(string)LookupString(5744), (string)LookupString(5754)},
                {(string)LookupString(5776), (string)LookupString(5714)},
                {(string)LookupString(5786), (string)LookupString(5798)},
                {(string)LookupString(5822), (string)LookupString(5798)},
                {(string)LookupString(5832), (string)LookupString(5844)},
                {(string)LookupString(5904), (string)LookupString(5914)},
                {(string)LookupString(5936), (string)LookupString(5946)},
                {(string)LookupString(5970), (string)LookupString(5946)},
                {(string)LookupString(5982), (string)LookupString(5946)},
                {(string)LookupString(5992), (string)LookupString(504)},
                {(string)LookupString(6004), (string)LookupString(6012)},
                {(string)LookupString(6064), (string)LookupString(6074)},
                {(string)LookupString(6098), (string)LookupString(6112)},
                {(string)LookupString(6154), (string)LookupString(3538)},
                {(string)LookupString(6164), (string)LookupString(3538)},
                {(string)LookupString(6174), (string)LookupString(6184)},
                {(string)LookupString(6218), (string)LookupString(6228)},
                {(string)LookupString(6262), (string)LookupString(6228)},
                {(string)LookupString(6272), (string)LookupString(6228)},
                {(string)LookupString(6282), (string)LookupString(6292)},
                {(string)LookupString(6330), (string)LookupString(6340)},
                {(string)LookupString(6366), (string)LookupString(6376)},
                {(string)LookupString(6412), (string)LookupString(6422)},
                {(string)LookupString(6472), (string)LookupString(6488)},
                {(string)LookupString(6536), (string)LookupString(6544)},
                {(string)LookupString(6592), (string)LookupString(6604)},
                {(string)LookupString(6628), (string)LookupString(6074)},
                {(string)LookupString(6638), (string)LookupString(6074)},
                {(string)LookupString(6650), (string)LookupString(6660)},
                {(string)LookupString(6702), (string)LookupString(6712)},
                {(string)LookupString(6746), (string)LookupString(6760)},
                {(string)LookupString(6798), (string)LookupString(6808)},
                {(string)LookupString(6832), (string)LookupString(6808)},
                {(string)LookupString(6842), (string)LookupString(6852)},
                {(string)LookupString(6874), (string)LookupString(6884)},
                {(string)LookupString(6908), (string)LookupString(6884)},
                {(string)LookupString(6920), (string)LookupString(6884)},
                {(string)LookupString(6930), (string)LookupString(6808)},
                {(string)LookupString(6942), (string)LookupString(6950)},
                {(string)LookupString(6998), (string)LookupString(6604)},
                {(string)LookupString(7008), (string)LookupString(6292)},
                {(string)LookupString(7018), (string)LookupString(3984)},
                {(string)LookupString(7026), (string)LookupString(7036)},
                {(string)LookupString(7070), (string)LookupString(7080)},
                {(string)LookupString(7114), (string)LookupString(7124)},
                {(string)LookupString(7174), (string)LookupString(7184)},
                {(string)LookupString(7208), (string)LookupString(7218)},
                {(string)LookupString(7250), (string)LookupString(7260)},
                {(string)LookupString(7294), (string)LookupString(7304)},
                {(string)LookupString(7356), (string)LookupString(7366)},
                {(string)LookupString(7416), (string)LookupString(7184)},
                {(string)LookupString(7426), (string)LookupString(7184)},
                {(string)LookupString(7438), (string)LookupString(7448)},
                {(string)LookupString(7470), (string)LookupString(7480)},
                {(string)LookupString(7530), (string)LookupString(6376)},
                {(string)LookupString(7540), (string)LookupString(6376)},
                {(string)LookupString(7552), (string)LookupString(7562)},
                {(string)LookupString(7612), (string)LookupString(7622)},
                {(string)LookupString(7684), (string)LookupString(7696)},
                {(string)LookupString(7846), (string)LookupString(7858)},
                {(string)LookupString(8000), (string)LookupString(8012)},
                {(string)LookupString(8156), (string)LookupString(8168)},
                {(string)LookupString(8274), (string)LookupString(8286)},
                {(string)LookupString(8406), (string)LookupString(8418)},
                {(string)LookupString(8530), (string)LookupString(8542)},
                {(string)LookupString(8656), (string)LookupString(3598)},
                {(string)LookupString(8664), (string)LookupString(6712)},
                {(string)LookupString(8672), (string)LookupString(8682)},
                {(string)LookupString(8720), (string)LookupString(8682)},
                {(string)LookupString(8732), (string)LookupString(8740)},
                {(string)LookupString(8784), (string)LookupString(8740)},
                {(string)LookupString(8794), (string)LookupString(8804)},
                {(string)LookupString(8844), (string)LookupString(8854)},
                {(string)LookupString(8896), (string)LookupString(8906)},
                {(string)LookupString(8932), (string)LookupString(8940)},
                {(string)LookupString(9000), (string)LookupString(9012)},
                {(string)LookupString(9054), (string)LookupString(9064)},
                {(string)LookupString(9084), (string)LookupString(9094)},
                {(string)LookupString(9124), (string)LookupString(9134)},
                {(string)LookupString(9156), (string)LookupString(9134)},
                {(string)LookupString(9168), (string)LookupString(9176)},
                {(string)LookupString(9212), (string)LookupString(9224)},
                {(string)LookupString(9264), (string)LookupString(6604)},
                {(string)LookupString(9276), (string)LookupString(9286)},
                {(string)LookupString(9332), (string)LookupString(9342)},
                {(string)LookupString(9382), (string)LookupString(9342)},
                {(string)LookupString(9392), (string)LookupString(9342)},
                {(string)LookupString(9402), (string)LookupString(9342)},
                {(string)LookupString(9412), (string)LookupString(9422)},
                {(string)LookupString(9458), (string)LookupString(9422)},
                {(string)LookupString(9470), (string)LookupString(3806)},
                {(string)LookupString(9480), (string)LookupString(3538)},
                {(string)LookupString(9488), (string)LookupString(9498)},
                {(string)LookupString(9554), (string)LookupString(9564)},
                {(string)LookupString(9618), (string)LookupString(9636)},
                {(string)LookupString(9682), (string)LookupString(9698)},
                {(string)LookupString(9742), (string)LookupString(9752)},
                {(string)LookupString(9782), (string)LookupString(9792)},
                {(string)LookupString(9854), (string)LookupString(9012)},
                {(string)LookupString(9860), (string)LookupString(9870)},
                {(string)LookupString(9908), (string)LookupString(9918)},
                {(string)LookupString(9956), (string)LookupString(9966)},
                {(string)LookupString(10004), (string)LookupString(10016)},
                {(string)LookupString(10062), (string)LookupString(10016)},
                {(string)LookupString(10080), (string)LookupString(10090)},
                {(string)LookupString(10114), (string)LookupString(10090)},
                {(string)LookupString(10126), (string)LookupString(9012)},
                {(string)LookupString(10134), (string)LookupString(10144)},
                {(string)LookupString(10198), (string)LookupString(3718)},
                {(string)LookupString(10208), (string)LookupString(10222)},
                {(string)LookupString(10264), (string)LookupString(10274)},
                {(string)LookupString(10318), (string)LookupString(10330)},
                {(string)LookupString(10354), (string)LookupString(10366)},
                {(string)LookupString(10418), (string)LookupString(10428)},
                {(string)LookupString(10454), (string)LookupString(10466)},
                {(string)LookupString(10506), (string)LookupString(10520)},
                {(string)LookupString(10574), (string)LookupString(10584)},
                {(string)LookupString(10620), (string)LookupString(10632)},
                {(string)LookupString(10684), (string)LookupString(10696)},
                {(string)LookupString(10744), (string)LookupString(10758)},
                {(string)LookupString(10822), (string)LookupString(10330)},
                {(string)LookupString(10832), (string)LookupString(10842)},
                {(string)LookupString(10876), (string)LookupString(10886)},
                {(string)LookupString(10932), (string)LookupString(10886)},
                {(string)LookupString(10946), (string)LookupString(10956)},
                {(string)LookupString(11008), (string)LookupString(11018)},
                {(string)LookupString(11052), (string)LookupString(11062)},
                {(string)LookupString(11096), (string)LookupString(11018)},
                {(string)LookupString(11106), (string)LookupString(11118)},
                {(string)LookupString(11252), (string)LookupString(11264)},
                {(string)LookupString(11404), (string)LookupString(11416)},
                {(string)LookupString(11512), (string)LookupString(11524)},
                {(string)LookupString(11626), (string)LookupString(11638)},
                {(string)LookupString(11734), (string)LookupString(11746)},
                {(string)LookupString(11856), (string)LookupString(11868)},
                {(string)LookupString(11912), (string)LookupString(11922)},
                {(string)LookupString(11988), (string)LookupString(11998)},
                {(string)LookupString(12040), (string)LookupString(12050)},
                {(string)LookupString(12082), (string)LookupString(12092)},
                {(string)LookupString(708), (string)LookupString(12126)}
            };
        }

        /// <summary>
        /// Returns the table value for the file name's extension, or the string at index 3538 when
        /// the extension is missing or unknown or the lookup fails. Trace: "report.tar.gz" gives
        /// ".gz" from Path.GetExtension, which looks only past the last dot, then "gz" after one
        /// character is removed, and that key is looked up. "README" has no extension, so the empty
        /// string reaches Remove(0, 1), which throws and lands in the catch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetMIMEType(string fileName)
        {
            string mimeType;
            // The try turns every failure below into the fallback. A null fileName gives a null
            // extension and a NullReferenceException in RemoveChars. An empty extension gives
            // ArgumentOutOfRangeException.
            try
            {
                // Keeps the extension with its leading dot; each use below removes the dot
                // separately.
                var getExtension = GetFileExtension(fileName);
                // ContainsKey and the indexer each strip the dot again and look the key up again,
                // so a hit costs two lookups. Both compute the same key from the same string
                // against a table that is never modified, so the indexer cannot miss once
                // ContainsKey has succeeded.
                mimeType =
                    MimeTypesDictionary.ContainsKey((string)RemoveChars(getExtension, 0, 1))
                        ? MimeTypesDictionary[(string)RemoveChars(getExtension, 0, 1)]
                        : (string)LookupString(3538);
            }
            catch (Exception)
            {
                // Same index as the miss branch above, so callers cannot tell an unknown extension
                // from a failed lookup.
                mimeType = (string)LookupString(3538);
            }
            return mimeType;
        }

        /// <summary>
        /// Wraps Path.GetExtension, which returns the text from the last dot of the last path
        /// segment onward, dot included. It returns an empty string when that segment has no dot
        /// and null for a null argument. A non-string argument fails the cast with
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileExtension(object a)
        {
            return System.IO.Path.GetExtension((string)a);
        }
        /// <summary>
        /// Returns the string with c characters removed, starting at index b; GetMIMEType passes 0
        /// and 1 to drop the leading dot. Throws ArgumentOutOfRangeException when b + c exceeds the
        /// length, as with an empty extension, and NullReferenceException for a null string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object RemoveChars(object a, int b, int c) => ((string)a).Remove(b, c);
        /// <summary>
        /// Fetches the numbered entry from ResourceStrings.Instance2 and returns it as object.
        /// Every caller in this class casts the result to string, so an entry that is not a string
        /// would throw InvalidCastException, inside the static constructor for table entries.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LookupString(int a)
        {
            return ResourceStrings.Instance2.BWGD9P4p8(a);
        }
        /// <summary>
        /// Forwards to RuntimeHost.Bootstrap; in this class it is called only from the static
        /// constructor, ahead of the first LookupString call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeResources()
        {
            RuntimeHost.Bootstrap.exh8jSqz9RXtj();
        }
    }
}
