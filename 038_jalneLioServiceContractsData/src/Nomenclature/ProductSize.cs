using System;

namespace jalneLio.Service.Contracts.Data.Nomenclature
{
    /// <summary>
    /// Представляет размерность продукта
    /// </summary>
    public class ProductSize
    {
        /// <summary>
        /// Идентификатор размерности продукта
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Идентификатор шкалы размеров продукта
        /// </summary>
        public Guid ProductScaleId { get; set; }
    }
}
