/*
 * A flags enum, so Love | Friendship gives 3, and None is zero.
 */
using System;

namespace BRINENOR.Common.Models
{
    [Flags]
    public enum Purpose
    {
        None = 0,
        Love = 1,
        Friendship = 2,
        Business = 4,
    }
}
