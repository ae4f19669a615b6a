/*
 * Declares an empty marker attribute usable on classes, structs and methods.
 */
using System;

namespace com.appkey.tags
{
    [System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method)]
    [System.Reflection.Obfuscation(Exclude = true)]
    public class AK_ExcludeTag : Attribute {}
}
