/*
 * Platform contract for sharing an image given as raw bytes.
 */
using System;

namespace sticker.Services
{
    public interface IShare
    {
        void SharePhoto(Byte[] data);
    }
}
