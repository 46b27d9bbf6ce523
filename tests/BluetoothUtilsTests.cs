/*
 * Checks SOLMEDEX decoding on one fixed 15-byte payload: fields read at their offsets, a shorter
 * payload refused, and which broadcasts give a device address or a sample.
 */
using System;
using JalvaRel.BLE;
using MeltaRa.Models;
using SolmedexLibrary;
using Xunit;

namespace Tests
{
    public class BluetoothUtilsTests
    {
        static readonly byte[] Address = { 196, 127, 81, 10, 18, 1 };

        // The first broadcast of the sample feed: 87 %, 120, 300, 5120 and 4980 µm at -90 degrees.
        static readonly byte[] Payload = Convert.FromHexString("00570078002C010000001474137CFC");

        static BleDataEventArgs Broadcast(string name, byte[] address) =>
            new BleDataEventArgs(new BleData { DeviceName = name, Address = address, Payload = Payload });

        /// <summary>
        /// Reading AppHost.Platform runs its static setup, so the platform exists before
        /// BluetoothUtils needs its services.
        /// </summary>
        public BluetoothUtilsTests()
        {
            // BluetoothUtils takes its adapter from the platform's services when first used.
            Assert.NotNull(AppHost.Platform);
        }

        [Fact]
        public void PayloadIsDecodedAtItsOffsetsAndAShortOneIsRefused()
        {
            var sample = BluetoothSampleExtensions.GetSampleFromData(Payload);

            Assert.Equal((87, 120, 300, 5120, 4980, -90.0), (sample.Charge, sample.DistanceFromStartToChannel1, sample.DistanceChannels, sample.DistanceChannel0, sample.DistanceChannel1, sample.Angle));
            // A 14-byte prefix throws, so decoding needs all 15 bytes.
            Assert.Throws<ArgumentException>(() => BluetoothSampleExtensions.GetSampleFromData(Payload[..14]));
        }

        [Fact]
        public void OnlySolmedexBroadcastsGiveAddressesAndOnlyThoseOfTheDeviceGiveSamples()
        {
            var device = BluetoothUtils.GetDeviceAddress(Broadcast("SOLMEDEX", Address));

            // Addresses compare by value, so a cloned array gives an equal address.
            Assert.True(device.IsEqual(BluetoothUtils.GetDeviceAddress(Broadcast("SOLMEDEX", (byte[])Address.Clone()))));
            Assert.Null(BluetoothUtils.GetDeviceAddress(Broadcast("PHONE", Address)));
            // A wrong name or a 5-byte address gives null.
            Assert.Null(BluetoothUtils.GetDeviceAddress(Broadcast("SOLMEDEX", Address[..5])));
            Assert.Equal(-90, BluetoothUtils.ParseNewData(Broadcast("SOLMEDEX", Address), device).Angle);
            Assert.Null(BluetoothUtils.ParseNewData(Broadcast("PHONE", Address), device));
            // Another name, or an address whose last byte differs from the device's, gives no
            // sample.
            Assert.Null(BluetoothUtils.ParseNewData(Broadcast("SOLMEDEX", new byte[] { 196, 127, 81, 10, 18, 2 }), device));
        }
    }
}
