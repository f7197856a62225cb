-- Stand-in for the SQL Server built-ins the module's given T-SQL uses and PostgreSQL lacks.
-- Applied by pg.sh before db/schema.sql; safe to run again.

-- DATETIME: the SQL Server date-and-time type.
DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_type WHERE typname = 'datetime') THEN
        CREATE DOMAIN datetime AS timestamp;
    END IF;
END
$$;

-- GETDATE(): the server's local date and time.
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp
    LANGUAGE sql STABLE AS 'SELECT localtimestamp';

-- ISNULL(a, b): b when a is NULL.
CREATE OR REPLACE FUNCTION isnull(a anycompatible, b anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce(a, b)';

-- STR(n): n rounded to a whole number, right-justified in 10 characters; NULL gives NULL.
CREATE OR REPLACE FUNCTION str(n numeric) RETURNS text
    LANGUAGE sql IMMUTABLE STRICT AS 'SELECT lpad(round(n)::text, 10)';

-- SCOPE_IDENTITY(): the identity value last generated in this session.
CREATE OR REPLACE FUNCTION scope_identity() RETURNS bigint
    LANGUAGE sql VOLATILE AS 'SELECT lastval()';

-- text + text: string concatenation; NULL on either side gives NULL, as in SQL Server.
-- Numeric + keeps its exact-type operators; varchar operands resolve to text.
DO $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_operator
                   WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
        CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
    END IF;
END
$$;
