/*
 * Shared enums for axes, transform parts and prefab kinds, plus parallel arrays that give the
 * texture sizes 32 to 4096 as strings and as ints at matching indexes.
 */
using UnityEngine;
using System;

public class NgEnum
{
    #region Enum
    public static string[] m_TextureSizeStrings = { "32", "64", "128", "256", "512", "1024", "2048", "4096" };

    public static int[]     m_TextureSizeIntters = { 32, 64, 128, 256, 512, 1024, 2048, 4096 };

    public enum AXIS
    {
        X,
        Y,
        Z
    }

    public enum TRANSFORM
    {
        POSITION,
        ROTATION,
        SCALE
    }

    public enum PREFAB_TYPE
    {
        All,
        ParticleSystem,
        LegacyParticle,
        NcSpriteFactory
    };
    #endregion
}
