/*
 * Drives the dropdown and input-field sample at scene index 5: the button's error before any
 * choice, the text it builds from two dropdown picks, and how the digit field keeps only digits
 * while the phone field groups ten digits.
 */
using TMPro;
using Xunit;

public class SampleTests : HostTest
{
    [Fact]
    public void TheButtonShowsBothDropdownsOrAnErrorBeforeAChoice()
    {
        Host.Start(5);
        Run("click DropdownSample/Button");
        Assert.Equal("Error: Please make a selection", Text("Text"));
        Run("select DropdownSample/DropdownWithPlaceholder 2", "select DropdownSample/DropdownWithoutPlaceholder 1", "click DropdownSample/Button");
        Assert.Equal("Selected values:\n1 - 2", Text("Text"));
    }

    [Fact]
    public void TheDigitFieldKeepsDigitsOnly()
    {
        Host.Start(5);
        Run("type DropdownSample/DigitInput 4a2-b7");
        Assert.Equal("427", Find<TMP_InputField>("DigitInput").text);
    }

    [Fact]
    public void ThePhoneFieldFormatsTenDigits()
    {
        Host.Start(5);
        Run("type DropdownSample/PhoneInput 5551234567");
        Assert.Equal("(555) 123-4567", Find<TMP_InputField>("PhoneInput").text);
    }
}
