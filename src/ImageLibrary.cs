/*
 * Exposes a fixed set of pictures embedded in this assembly, each as a read-only static property.
 * Every getter passes its own numeric key to ResourceStrings.GetString to get a resource name,
 * gives that name to LoadImage, and returns the result as a System.Drawing.Image. The class has no
 * fields, so nothing is cached: each property read repeats the name lookup and the load. Because
 * no state is shared, the properties can be read in any order and no setup call is needed first.
 */
using System.Runtime.CompilerServices;
namespace alleBex
{
    /// <summary>
    /// Being internal and static, the class can only be used from code in the same assembly and
    /// cannot be instantiated; its properties are reached as ImageLibrary.ImageNNNNN.
    /// </summary>
    internal static class ImageLibrary
    {

        /// <summary>
        /// Every property below goes through this one method, so a change to how pictures are found
        /// or built changes all entries at once. The executing assembly is fetched again on every
        /// call.
        /// </summary>
        private static System.Drawing.Image LoadImage(string resourceName)
        {
            // GetExecutingAssembly resolves to the assembly that contains this method, not the
            // caller's, so every image must be embedded here even when another assembly reads the
            // property. The outer cast throws InvalidCastException if ImageFactory.CreateImage
            // hands back an object that is not an Image. Nothing here catches errors, so a failed
            // lookup or load surfaces as an exception thrown from the property getter that was
            // read.
            return (System.Drawing.Image)(ImageFactory.CreateImage(ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), resourceName)));
        }
        /// <summary>
        /// Each property follows the same shape: the number in its name is the same integer passed
        /// to ResourceStrings.GetString, used as-is as the lookup key. Adding a picture means
        /// adding a property with its own key; two properties given the same key would load the
        /// same resource.
        /// </summary>
        public static System.Drawing.Image Image15054
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15054)))); } }
        public static System.Drawing.Image Image15083
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15083)))); } }
        public static System.Drawing.Image Image15112
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15112)))); } }
        public static System.Drawing.Image Image15143
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15143)))); } }
        public static System.Drawing.Image Image15160
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15160)))); } }
        public static System.Drawing.Image Image15195
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15195)))); } }
        public static System.Drawing.Image Image15222
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15222)))); } }
        public static System.Drawing.Image Image15261
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15261)))); } }
        public static System.Drawing.Image Image15276
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15276)))); } }
        public static System.Drawing.Image Image15297
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15297)))); } }
        public static System.Drawing.Image Image15332
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15332)))); } }
        public static System.Drawing.Image Image15373
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15373)))); } }
        public static System.Drawing.Image Image15436
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15436)))); } }
        /// <summary>
        /// The keys grow down the list but with uneven gaps, for example 15436 follows 15373. The
        /// code treats each key only as an opaque lookup value, so the order of the properties has
        /// no effect on behaviour.
        /// </summary>
        public static System.Drawing.Image Image15463
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15463)))); } }
        public static System.Drawing.Image Image15484
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15484)))); } }
        public static System.Drawing.Image Image15521
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15521)))); } }
        public static System.Drawing.Image Image15562
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15562)))); } }
        public static System.Drawing.Image Image15595
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15595)))); } }
        public static System.Drawing.Image Image15630
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15630)))); } }
        public static System.Drawing.Image Image15669
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15669)))); } }
        public static System.Drawing.Image Image15724
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15724)))); } }
        public static System.Drawing.Image Image15769
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15769)))); } }
        public static System.Drawing.Image Image15812
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15812)))); } }
        public static System.Drawing.Image Image15849
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15849)))); } }
        public static System.Drawing.Image Image15884
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15884)))); } }
        public static System.Drawing.Image Image15905
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15905)))); } }
        public static System.Drawing.Image Image15944
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15944)))); } }
        public static System.Drawing.Image Image15979
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(15979)))); } }
        /// <summary>
        /// Reading this property twice runs the whole chain twice, the string lookup, the resource
        /// stream and the image creation, because the class never stores a result. A caller that
        /// needs the picture repeatedly can keep the returned object instead.
        /// </summary>
        public static System.Drawing.Image Image16000
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16000)))); } }
        public static System.Drawing.Image Image16015
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16015)))); } }
        public static System.Drawing.Image Image16044
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16044)))); } }
        public static System.Drawing.Image Image16079
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16079)))); } }
        public static System.Drawing.Image Image16102
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16102)))); } }
        public static System.Drawing.Image Image16137
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16137)))); } }
        public static System.Drawing.Image Image16168
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16168)))); } }
        public static System.Drawing.Image Image16221
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16221)))); } }
        public static System.Drawing.Image Image16248
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16248)))); } }
        public static System.Drawing.Image Image16265
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16265)))); } }
        public static System.Drawing.Image Image16282
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16282)))); } }
        /// <summary>
        /// The last entry, like the others, does no work until it is read: with no static fields or
        /// constructor, loading the class never touches any resource, so a missing or damaged
        /// resource is only noticed by the code that reads its property.
        /// </summary>
        public static System.Drawing.Image Image16315
        { get { return ((System.Drawing.Image)(LoadImage(ResourceStrings.GetString(16315)))); } }
    }
}
