/*
 * Declares one cache repository class per product index field. Each is a thin subclass of
 * IxCacheRepository that also implements the matching field-specific repository interface. All
 * behaviour comes from the base class: each constructor only forwards the wrapped repository and
 * CachingTimeSeconds to it. The classes therefore differ only in which interface they expose and
 * accept.
 */
using EntityCache.Cache;
using EntityCache.Core.Repository.Indexes;

namespace EntityCache.Persistence.Repository.Indexes
{
    /// <summary>
    /// The constructor takes the same interface the class implements, so a cache for one field can
    /// be built only over the repository for that field.
    /// </summary>
    public class IxProductAllFielsCacheRepository : IxCacheRepository, IIxProductAllFieldsRepository
    {
        /// <summary>
        /// CachingTimeSeconds is passed through unchanged; how it is applied is decided in
        /// IxCacheRepository.
        /// </summary>
        public IxProductAllFielsCacheRepository(IIxProductAllFieldsRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductCodeFieldCacheRepository : IxCacheRepository, IIxProductCodeFieldRepository
    {
        public IxProductCodeFieldCacheRepository(IIxProductCodeFieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductDescFieldCacheRepository : IxCacheRepository, IIxProductDescFieldRepository
    {
        public IxProductDescFieldCacheRepository(IIxProductDescFieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    /// <summary>
    /// Name and code together form one index here, with a type separate from the name-only and
    /// code-only caches.
    /// </summary>
    public class IxProductNameAndCodeFieldCacheRepository : IxCacheRepository, IIxProductNameAndCodeFieldRepository
    {
        public IxProductNameAndCodeFieldCacheRepository(IIxProductNameAndCodeFieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductNameFieldCacheRepository : IxCacheRepository, IIxProductNameFieldRepository
    {
        public IxProductNameFieldCacheRepository(IIxProductNameFieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    /// <summary>
    /// The classes for T1 to T8 repeat the same forwarding pattern, each tied to its own numbered
    /// interface so they cannot be swapped for one another.
    /// </summary>
    public class IxProductT1FieldCacheRepository : IxCacheRepository, IIxProductT1FieldRepository
    {
        public IxProductT1FieldCacheRepository(IIxProductT1FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductT2FieldCacheRepository : IxCacheRepository, IIxProductT2FieldRepository
    {
        public IxProductT2FieldCacheRepository(IIxProductT2FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductT3FieldCacheRepository : IxCacheRepository, IIxProductT3FieldRepository
    {
        public IxProductT3FieldCacheRepository(IIxProductT3FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductT4FieldCacheRepository : IxCacheRepository, IIxProductT4FieldRepository
    {
        public IxProductT4FieldCacheRepository(IIxProductT4FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductT5FieldCacheRepository : IxCacheRepository, IIxProductT5FieldRepository
    {
        public IxProductT5FieldCacheRepository(IIxProductT5FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductT6FieldCacheRepository : IxCacheRepository, IIxProductT6FieldRepository
    {
        public IxProductT6FieldCacheRepository(IIxProductT6FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    public class IxProductT7FieldCacheRepository : IxCacheRepository, IIxProductT7FieldRepository
    {
        public IxProductT7FieldCacheRepository(IIxProductT7FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }

    /// <summary>
    /// The last numbered field cache; like the others, it adds no members of its own beyond the
    /// constructor.
    /// </summary>
    public class IxProductT8FieldCacheRepository : IxCacheRepository, IIxProductT8FieldRepository
    {
        public IxProductT8FieldCacheRepository(IIxProductT8FieldRepository dbRepository, int CachingTimeSeconds) :
            base(dbRepository, CachingTimeSeconds)
        {
        }
    }
}
