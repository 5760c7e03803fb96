/*
 * Restyles a control from attribute name and value pairs with an images path, or from a
 * ControlAttribute list. It stores personal style images, added directly or read from a style
 * file, and finds them by name.
 */
using System.Collections.Generic;

namespace mivarex {

    public interface IRestyleControl
    {
        void SetPropertyLayout (string attributeName, string attributeValue, string pathImages);

        void SetControlAttributes (List<ControlAttribute> controlAttributes);

        void InsertPersonalStyleImageFromStyleFile (string attributeName, string attributeValue, string pathImages);

        void AddPersonalStyleImage (PersonalStyleImage personalStyleImage);

        PersonalStyleImage GetPersonalStyleImagePath (string imageName);

        void SetRestyleInformation (bool isAxone, string pathImages);
    }
}
