/*
 * Holds fixed Guid values for default objects, so the same records can be referred to by a stable
 * identifier.
 */
using System;
namespace JallaLio.Fendador
{
    public class DefaultObjGuids
    {
        /// <summary>
        /// Each literal is parsed once in the static initializer, so a malformed one would make the
        /// first access to any member fail. Guid.Parse ignores case, so upper- and lower-case
        /// literals parse the same way.
        /// </summary>
        public static Guid User1Guid = Guid.Parse("540AABB6-A197-4FE6-8AD9-4EFEC76EBA6C");
        public static Guid User2Guid = Guid.Parse("659f8683-03dd-4cf8-b6d7-f3ef8ca23e13");
        public static Guid PrdGroup = Guid.Parse("321df94a-389e-47a2-945a-9a635f82eed1");
        public static Guid PrdVahed = Guid.Parse("831804c7-d937-44cc-9cbc-9ecf59372e44");
        public static Guid PrdVahed2 = Guid.Parse("5c9ea4bd-1f87-45df-9fd9-72ccb81e5b00");
        public static Guid CusGroupBed = Guid.Parse("39f4474a-f185-4a41-83d5-0d829d93347c");
        public static Guid CusGroupBes = Guid.Parse("e4908684-805c-4827-bf56-a7e5782d114c");
        public static Guid CusTitle = Guid.Parse("d835344e-763f-47a3-a460-299b4720b54d");
        public static Guid CusTitle2 = Guid.Parse("ddaf0c64-2ae4-493c-b2b1-1bc317c2f7ca");
        public static Guid Cashier = Guid.Parse("bfd26849-57ef-4ce3-b4e7-ab82b6c7a748");
        public static Guid Cus = Guid.Parse("9cc3b21f-e89f-401a-bd80-8001bca9995d");
    }
}
