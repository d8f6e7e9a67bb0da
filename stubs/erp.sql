-- Stand-in for the company's ERP database (PostgreSQL), not the real one: plain tables under schema
-- erp, and the packages CS_ACCSPY_PKG and GPOF_PKG as schemas with one function for each call that
-- Dalrazo.Datos makes. Loading it again drops and rebuilds everything.
DROP SCHEMA IF EXISTS erp, cs_accspy_pkg, gpof_pkg CASCADE;
CREATE SCHEMA erp;
CREATE SCHEMA cs_accspy_pkg;
CREATE SCHEMA gpof_pkg;

CREATE TABLE erp.parametros (empgrupo_cod text, emp_cod text, nombre text, valor text,
    PRIMARY KEY (empgrupo_cod, emp_cod, nombre));
CREATE TABLE erp.articulos (empgrupo_cod text, codigo text, descripcion text,
    PRIMARY KEY (empgrupo_cod, codigo));
CREATE TABLE erp.articulos_equivalentes (empgrupo_cod text, codificacion text, codigo_equivalente text, articulo text,
    PRIMARY KEY (empgrupo_cod, codificacion, codigo_equivalente));
CREATE TABLE erp.ordenes (empgrupo_cod text, emp_cod text, gpoftip_cod text, n_orden integer, gaart_cod text, abierta boolean,
    PRIMARY KEY (empgrupo_cod, emp_cod, gpoftip_cod, n_orden));
CREATE TABLE erp.leidos (empgrupo_cod text, emp_cod text, gpoftip_cod text, n_orden integer, cantidad numeric,
    PRIMARY KEY (empgrupo_cod, emp_cod, gpoftip_cod, n_orden));
CREATE TABLE erp.pales_leidos (empgrupo_cod text, emp_cod text, gpoftip_cod text, n_orden integer, sscc text,
    cantidad numeric, f_cier timestamp);
CREATE TABLE erp.cierres (empgrupo_cod text, emp_cod text, gpoftip_cod text, n_orden integer, gaart_cod text,
    cantidad numeric, fecha timestamp);

CREATE FUNCTION cs_accspy_pkg.dame_leido(p text)
RETURNS TABLE (empgrupo_cod text, emp_cod text, gpoftip_cod text, n_orden integer, cantidad numeric) LANGUAGE sql AS $$
    SELECT empgrupo_cod, emp_cod, gpoftip_cod, n_orden, cantidad FROM erp.leidos ORDER BY 1, 2, 3, 4
$$;

-- 'O': the order's pallets; 'ONC': the order's pallets not closed; 'NC': every order's pallets not closed.
CREATE FUNCTION cs_accspy_pkg.dame_pales_leidos_opc(p text, p_opcion text, p_grupo text, p_empresa text, p_tipo text, p_numero integer)
RETURNS TABLE (gpoftip_cod text, n_orden integer, sscc text, cantidad numeric, f_cier timestamp) LANGUAGE sql AS $$
    SELECT gpoftip_cod, n_orden, sscc, cantidad, f_cier FROM erp.pales_leidos
    WHERE (p_opcion = 'NC' OR (empgrupo_cod = p_grupo AND emp_cod = p_empresa AND gpoftip_cod = p_tipo AND n_orden = p_numero))
      AND (p_opcion = 'O' OR f_cier IS NULL)
$$;

-- The order's loose total becomes p_cantidad; a pallet, when given, is added as a row of its own.
CREATE FUNCTION cs_accspy_pkg.acumular_leido(p text, p_grupo text, p_empresa text, p_tipo text, p_numero integer,
    p_cantidad numeric, p_pale text, p_cantidad_pale numeric)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO erp.leidos VALUES (p_grupo, p_empresa, p_tipo, p_numero, p_cantidad)
    ON CONFLICT (empgrupo_cod, emp_cod, gpoftip_cod, n_orden) DO UPDATE SET cantidad = EXCLUDED.cantidad;
    INSERT INTO erp.pales_leidos SELECT p_grupo, p_empresa, p_tipo, p_numero, p_pale, p_cantidad_pale, NULL
    WHERE p_pale IS NOT NULL;
$$;

CREATE FUNCTION cs_accspy_pkg.anular_pale_leido(p text, p_grupo text, p_empresa text, p_tipo text, p_numero integer, p_pale text)
RETURNS void LANGUAGE sql AS $$
    DELETE FROM erp.pales_leidos WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa AND gpoftip_cod = p_tipo
        AND n_orden = p_numero AND sscc = p_pale AND f_cier IS NULL;
$$;

CREATE FUNCTION cs_accspy_pkg.dime_si_pale_leido_sn(p_pale text)
RETURNS text LANGUAGE sql AS $$
    SELECT CASE WHEN EXISTS (SELECT 1 FROM erp.pales_leidos WHERE sscc = p_pale) THEN 'S' ELSE 'N' END
$$;

CREATE FUNCTION cs_accspy_pkg.borrar_todo_leido(p text, p_grupo text, p_empresa text, p_tipo text, p_numero integer)
RETURNS void LANGUAGE sql AS $$
    DELETE FROM erp.leidos WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa AND gpoftip_cod = p_tipo AND n_orden = p_numero;
    DELETE FROM erp.pales_leidos WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa AND gpoftip_cod = p_tipo
        AND n_orden = p_numero AND f_cier IS NULL;
$$;

CREATE FUNCTION cs_accspy_pkg.realiza_cierre(p_grupo text, p_empresa text, p_tipo text, p_numero integer,
    p_articulo text, p_cantidad numeric)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM erp.ordenes WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa
            AND gpoftip_cod = p_tipo AND n_orden = p_numero AND abierta) THEN
        RAISE EXCEPTION 'La OF %/% no está abierta', p_tipo, p_numero;
    END IF;
    INSERT INTO erp.cierres VALUES (p_grupo, p_empresa, p_tipo, p_numero, p_articulo, p_cantidad, now());
    UPDATE erp.pales_leidos SET f_cier = now() WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa
        AND gpoftip_cod = p_tipo AND n_orden = p_numero AND f_cier IS NULL;
END
$$;

CREATE FUNCTION cs_accspy_pkg.dame_of(p_grupo text, p_empresa text, p_articulo text)
RETURNS TABLE (gpoftip_cod text, n_orden integer) LANGUAGE sql AS $$
    SELECT gpoftip_cod, n_orden FROM erp.ordenes
    WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa AND gaart_cod = p_articulo AND abierta ORDER BY 1, 2
$$;

CREATE FUNCTION gpof_pkg.dame_articulo_of(p_grupo text, p_empresa text, p_tipo text, p_numero integer)
RETURNS text LANGUAGE sql AS $$
    SELECT gaart_cod FROM erp.ordenes WHERE empgrupo_cod = p_grupo AND emp_cod = p_empresa
        AND gpoftip_cod = p_tipo AND n_orden = p_numero
$$;

INSERT INTO erp.parametros VALUES ('1', '1', 'PDA_LEER_AECOC', 'S'), ('1', '1', 'PDA_CODIF_EQUIV_ART', 'EAN14');
INSERT INTO erp.articulos VALUES ('1', 'A1', 'Tomate frito 400 g'), ('1', 'A2', 'Pimientos asados 250 g'),
    ('1', 'A3', 'Alcachofas 390 g');
INSERT INTO erp.articulos_equivalentes VALUES ('1', 'EAN14', '08410000000016', 'A1'), ('1', 'EAN14', '08410000000023', 'A2'),
    ('1', 'EAN14', '08410000000030', 'A3');
INSERT INTO erp.ordenes VALUES ('1', '1', 'FAB', 1001, 'A1', true), ('1', '1', 'FAB', 1002, 'A2', true),
    ('1', '1', 'FAB', 1003, 'A2', true);
