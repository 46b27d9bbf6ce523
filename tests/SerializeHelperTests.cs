/*
 * Checks that SerializeHelper writes a report to a file and reads it back with its date and nested
 * values intact. It also checks that a document carrying a DTD is refused, with the failure
 * surfacing as an exception.
 */
using System;
using System.IO;
using System.Xml;
using MeltaRa.Models;
using SolmedexLibrary;
using Xunit;

namespace Tests
{
    public class SerializeHelperTests
    {
        [Fact]
        public void ReportRoundTripsThroughAFileWithItsDateAndNestedValues()
        {
            var report = new SolmedexReport
            {
                Date = new DateTime(2026, 12, 25, 10, 30, 0),
                InitialValues = new SolmedexInitialValues { Distance1 = 210.5, ImageUrl = "pump.jpg" },
                Operator = new SolmedexOperator { Name = "Ivanov" }
            };
            // A unique file name in the temp folder keeps runs from reading each other's files.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rep");

            var read = SerializeHelper.DeserializeFile<SolmedexReport>(SerializeHelper.SerializeToFile(report, path));

            Assert.Equal((report.Date, 210.5, "pump.jpg", "Ivanov"), (read.Date, read.InitialValues.Distance1, read.InitialValues.ImageUrl, read.Operator.Name));
        }

        [Fact]
        public void DocumentWithADtdIsRefused()
        {
            var xml = "<?xml version=\"1.0\"?><!DOCTYPE SolmedexOperator [<!ENTITY name \"Ivanov\">]><SolmedexOperator><Name>&name;</Name></SolmedexOperator>";

            // The refusal must arrive as an InvalidOperationException wrapping an XmlException, so
            // the entity is never expanded into the name.
            var refused = Assert.Throws<InvalidOperationException>(() => SerializeHelper.DeserializeString<SolmedexOperator>(xml));

            Assert.IsType<XmlException>(refused.InnerException);
        }
    }
}
