/*
 * Checks that struct marshallers give back what they wrote. It covers assertion definitions and
 * rows, tags, a Model2D and a TagType, as well as null, empty and nil values. Each value goes
 * through RoundTrip, which also checks that reading consumes exactly the bytes that writing
 * produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UNET.Marshalling;
using Xunit;
using Zaltario.UAssertionStore;
using Zaltario.UBase;
using Zaltario.ULocationIntegration;
using Zaltario.UTagOperations;

namespace Zaltario.Tests
{
  public class MarshallingTests
  {
    /// Writes value through M, reads it back, and checks that reading ended where writing did.
    internal static T RoundTrip<T, M>(T value) where M : struct, IMarshaller<T>
    {
      var stream = new MemoryStream();
      // M is a struct, so default(M) gives a usable marshaller without construction.
      default(M).Marshall(new UBinaryWriter(stream), ref value);
      // The stream started empty, so the position after writing is the number of bytes written.
      long written = stream.Position;
      stream.Position = 0;
      T back;
      default(M).Unmarshall(new UBinaryReader(stream), out back);
      Assert.Equal(written, stream.Position);
      return back;
    }

    [Fact]
    public void RecordsComeBackUnchanged()
    {
      var definition = new AssertionDefinition(new Symbol("Parking::Occupied"), new Symbol("Parking"), new Symbol("Bay"),
          TimeSpan.FromMinutes(5), new List<Symbol> { new Symbol("UBase::Double"), new Symbol("UBase::String") }, (UserDataVisible)1);
      var d = RoundTrip<AssertionDefinition, TalreLio.Zaltario.UAssertionStore.AssertionDefinition>(definition);
      Assert.Equal(definition.assertion_type_, d.assertion_type_);
      Assert.Equal(definition.partition_, d.partition_);
      Assert.Equal(definition.cellular_level_, d.cellular_level_);
      Assert.Equal(definition.maximum_age_, d.maximum_age_);
      Assert.Equal(definition.value_types_, d.value_types_);
      Assert.Equal(definition.user_data_visible_, d.user_data_visible_);

      Tag tag = new Tag(0x010203);
      var row = new AssertionRow(new Symbol("Parking::Occupied"), tag, new DateTime(2026, 12, 13, 8, 0, 0, DateTimeKind.Utc), new Blob(new byte[] { 1, 2, 3 }));
      var r = RoundTrip<AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>(row);
      Assert.Equal(row.assertion_type_, r.assertion_type_);
      Assert.Equal(row.where_, r.where_);
      // where_ is a UObject field, yet the tag's own dynamic type survives the trip.
      Assert.Equal(new Symbol("ULocationIntegration::Tag"), r.where_.DynamicType);
      Assert.Equal(row.when_, r.when_);
      // The kind is checked separately because DateTime equality ignores Kind.
      Assert.Equal(DateTimeKind.Utc, r.when_.Kind);
      Assert.Equal(new byte[] { 1, 2, 3 }, r.values_.Data);

      Assert.Equal(tag, RoundTrip<Tag, TalreLio.Zaltario.ULocationIntegration.Tag>(tag));
      Zaltario.URep.Model2D drawing = new Zaltario.URep.Model2D(true);
      Zaltario.URep.Model2D d2 = RoundTrip<Zaltario.URep.Model2D, TalreLio.Zaltario.URep.Model2D>(drawing);
      // Model2D is compared by Id and DynamicType rather than as a whole value.
      Assert.Equal(drawing.Id, d2.Id);
      Assert.Equal(drawing.DynamicType, d2.DynamicType);
      TagType type = new TagType(true);
      Assert.Equal(type, RoundTrip<TagType, TalreLio.Zaltario.UTagOperations.TagType>(type));
    }

    [Fact]
    public void NullsEmptiesAndNilsSurvive()
    {
      // null and the empty string must stay distinct after a round trip.
      Assert.Null(RoundTrip<string, TalreLio.System.String>(null));
      Assert.Equal("", RoundTrip<string, TalreLio.System.String>(""));
      var definition = new AssertionDefinition { assertion_type_ = new Symbol("A"), value_types_ = new List<Symbol>() };
      var d = RoundTrip<AssertionDefinition, TalreLio.Zaltario.UAssertionStore.AssertionDefinition>(definition);
      // partition_ was never set, and it comes back nil.
      Assert.True(d.partition_.IsNil);
      Assert.Empty(d.value_types_);
      // The values_ of a default AssertionRow come back null rather than as an empty blob.
      Assert.Null(RoundTrip<AssertionRow, TalreLio.Zaltario.UAssertionStore.AssertionRow>(new AssertionRow()).values_);
    }
  }
}
