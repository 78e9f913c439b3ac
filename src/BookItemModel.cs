/*
 * An item that carries readable book text, edited as a sixteen-line inspector field.
 */
using UnityEngine;

public class BookItemModel : ItemModel {
    // 00_0000_0000
    // [本の名前 ？]
    // 本の中身

    [TextArea(16, 16)]
    public string contents;

    public BookItemModel() {
    }
}
