/*
 * Checks through reflection that each static non-public property of the resource class returns a
 * value, that every bitmap among them is 16 pixels wide, and that Logo is an Icon.
 */
using System.Drawing;
using System.Reflection;
using Mushy.Properties;
using Xunit;

namespace Mushy.Tests
{
    public class ResourcesTests
    {
        //Every resource the Designer file names is found, with the type it casts to.
        [Fact]
        public void EveryResourceLoads()
        {
            foreach (PropertyInfo property in typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
            {
                // Culture is not checked as a resource, so a null value there does not fail the
                // test.
                if (property.Name == "Culture")
                {
                    continue;
                }
                object value = property.GetValue(null);
                Assert.True(value != null, property.Name);
                if (value is Bitmap)
                {
                    Assert.Equal(16, ((Bitmap)value).Width);
                }
            }
            Assert.IsType<Icon>(Resources.Logo);
        }
    }
}
