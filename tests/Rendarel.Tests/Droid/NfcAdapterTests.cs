/*
 * Exercises BaseNFCAdapter against tag objects: an NTAG I2C Plus tag, seen as Mifare Ultralight,
 * and an ISO 15693 tag, seen as NfcV. Present creates a Reader, moves the tag out of the field and
 * has the default adapter discover it, which passes it to that reader; the asserts confirm the
 * reader was told once and is connected. Each reader lives in a using block. A second Present on
 * the same tag acts as a new touch, so state written to the tag, such as a password, carries over
 * to the next reader.
 */
using System.Linq;
using Android.App;
using Android.Nfc;
using NfcTag;
using ObvaVex.Mobile.NFC;
using ObvaVex.Mobile.Resources;
using Plugin.CurrentActivity;
using Rendarel.Services;
using Xunit;

namespace Rendarel.Tests.Droid
{
    [Collection("IoC")]
    public class NfcAdapterTests
    {
        /// <summary>
        /// Four password bytes that are set on a tag and later used to authenticate.
        /// </summary>
        private static readonly byte[] Password = { 0x31, 0x32, 0x33, 0x34 };

        /// <summary>The platform part (SToneNFC on a phone): counts the tags it was handed.</summary>
        private class Reader : BaseNFCAdapter
        {
            public int Discovered;
            /// <summary>
            /// Counts how often the base adapter processes pending requests after a tag is handed
            /// to it.
            /// </summary>
            protected override void ProcessNfcPendigRequests() => Discovered++;
        }

        /// <summary>Switches reader mode on and brings the tag (back) into the phone's field.</summary>
        private static Reader Present(Tag tag)
        {
            CrossCurrentActivity.Current.Activity = new Activity();
            var reader = new Reader();
            // Clearing InField lets the same tag object be discovered again by a later Present.
            tag.InField = false;
            Assert.True(NfcAdapter.GetDefaultAdapter(Application.Context).Discover(tag));
            Assert.Equal(1, reader.Discovered);
            Assert.True(reader.IsConnected);
            return reader;
        }

        /// <summary>
        /// Byte i is i times seed cut to one byte. For example, Bytes(4, 5) gives 0, 5, 10, 15, and
        /// with seed 3 the value wraps at i = 86, since 258 becomes 2.
        /// </summary>
        private static byte[] Bytes(int count, int seed) => Enumerable.Range(0, count).Select(i => (byte)(i * seed)).ToArray();

        [Fact]
        public void NtagTagIsReadAndWrittenAcrossItsTwoSectors()
        {
            var image = Bytes(NtagI2CPlusTag.UserMemorySize, 3);
            var tag = new NtagI2CPlusTag(new byte[] { 4, 1, 2, 3, 4, 5, 6 }, image);
            using (var reader = Present(tag))
            {
                Assert.Equal(SyteriaNFCTech.MifareUltralight, reader.Tech);
                // An empty string means success; a failure returns an error text instead.
                Assert.Equal("", reader.ReadAll(out byte[] all));
                Assert.Equal(image, all);
                var data = Bytes(16, 7).Select(b => (byte)(b + 1)).ToArray();
                // The writes at 880 and 1001 are checked directly in UserMemory. The read from 882
                // returns bytes 2 to 11 of the 16 written at 880.
                Assert.Equal("", reader.Write(880, data));
                Assert.Equal(data, tag.UserMemory.Skip(880).Take(16));
                Assert.Equal("", reader.Write(1001, new byte[] { 0xA1, 0xA2 }));
                Assert.Equal(new byte[] { 0xA1, 0xA2 }, tag.UserMemory.Skip(1001).Take(2));
                Assert.Equal("", reader.Read(882, 10, out byte[] part));
                Assert.Equal(data.Skip(2).Take(10), part);
            }
        }

        [Fact]
        public void PasswordSetOnTheNtagTagGuardsItFromTheNextTouch()
        {
            var tag = new NtagI2CPlusTag(new byte[] { 4, 9, 8, 7, 6, 5, 4 }, Bytes(64, 5));
            using (var reader = Present(tag))
            {
                // A fresh tag reports that it is not protected and accepts a new password.
                Assert.False(reader.IsProtected(out AuthStatus status));
                Assert.Equal(AuthStatus.NotProtected, status);
                Assert.True(reader.SetPassword(Password));
            }
            using (var reader = Present(tag))
            {
                // On the next touch, reading without authentication fails with ByteReadError. A
                // wrong password is refused, and the set password opens the tag.
                Assert.Equal(MobileStrings.ByteReadError, reader.Read(0, 4, out byte[] data));
                Assert.True(reader.IsProtected(out _));
                Assert.False(reader.Authenticate(new byte[] { 0x30, 0x30, 0x30, 0x30 }));
                Assert.True(reader.Authenticate(Password));
                Assert.Equal("", reader.Read(0, 4, out data));
                Assert.Equal(Bytes(4, 5), data);
            }
        }

        [Fact]
        public void TheManagerTellsApartTagsWhoseIdsAreNoText()
        {
            // The two UIDs differ only in their second byte.
            var guarded = new NtagI2CPlusTag(new byte[] { 4, 0x81, 2, 3, 4, 5, 6 }, Bytes(64, 5));
            var open = new NtagI2CPlusTag(new byte[] { 4, 0x82, 2, 3, 4, 5, 6 }, Bytes(64, 5));
            using (var reader = Present(guarded))
                Assert.True(reader.SetPassword(Password));
            using (var manager = new DefaultNFCManager())
            {
                manager.SetNfcSource(Present(guarded)); // the manager disposes its reader
                Assert.True(manager.IsPasswordProtected());
                Assert.True(NfcAdapter.GetDefaultAdapter(Application.Context).Discover(open)); // the next tag at the same reader
                // After the second discovery the manager answers for the unprotected tag rather
                // than the one it was first given.
                Assert.False(manager.IsPasswordProtected());
            }
        }

        [Fact]
        public void NfcVTagIsReadAndWrittenByBlocksAndRefusesBlocksItLacks()
        {
            var memory = Bytes(2048, 7);
            var tag = new Iso15693Tag(new byte[] { 1, 2, 3, 4, 5, 6, 7, 0xE0 }, memory);
            using (var reader = Present(tag))
            {
                Assert.Equal(SyteriaNFCTech.NfcV, reader.Tech);
                Assert.Equal("", reader.ReadAll(out byte[] all));
                // ReadAll returns only the first 1912 bytes of the 2048-byte memory.
                Assert.Equal(memory.Take(1912), all);
                Assert.Equal("", reader.Write(200, Bytes(8, 11)));
                // The 2-byte write at 210 lands exactly and leaves the 8 bytes written at 200
                // intact.
                Assert.Equal("", reader.Write(210, new byte[] { 0xA1, 0xA2 }));
                Assert.Equal(Bytes(8, 11), tag.Memory.Skip(200).Take(8));
                Assert.Equal(new byte[] { 0xA1, 0xA2 }, tag.Memory.Skip(210).Take(2));
                // Reading 16 bytes from 2040 runs past the end of the 2048-byte memory, so it
                // fails and returns an empty array.
                Assert.Equal(MobileStrings.ByteReadError, reader.Read(2040, 16, out byte[] none));
                Assert.Empty(none);
            }
        }

        [Fact]
        public void NfcVTagIsReadUpToTheEndOfItsMemory()
        {
            // Here the memory is exactly 1912 bytes, so ReadAll returns all of it. The read at
            // 1904 takes its last 8 bytes, ending exactly at the end.
            var memory = Bytes(1912, 5);
            using (var reader = Present(new Iso15693Tag(new byte[] { 1, 2, 3, 4, 5, 6, 8, 0xE0 }, memory)))
            {
                Assert.Equal("", reader.ReadAll(out byte[] all));
                Assert.Equal(memory, all);
                Assert.Equal("", reader.Read(1904, 8, out byte[] last));
                Assert.Equal(memory.Skip(1904), last);
            }
        }
    }
}
