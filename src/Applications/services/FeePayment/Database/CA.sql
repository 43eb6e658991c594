-- The CA database of the FeePayment service: its tables, and its stored procedures as PostgreSQL functions
-- (reached through the SQL Server stand-in of stubs/SqlServer). Loading it again does no harm.

-- The terminals' charge types (SSA_Description) and the fee codes they are paid under.
CREATE TABLE IF NOT EXISTS FeeCodeMaster (
    ContainerFee_Cd varchar(10) PRIMARY KEY,
    Description     varchar(100) NOT NULL,
    SSA_Description varchar(100) NOT NULL UNIQUE
);

INSERT INTO FeeCodeMaster (ContainerFee_Cd, Description, SSA_Description) VALUES
    ('TMF', 'Traffic Mitigation Fee', 'Traffic Mitigation'),
    ('CTF', 'Clean Truck Fee', 'Clean Truck'),
    ('EXM', 'Customs Exam Fee', 'Exam Fee'),
    ('OTF', 'Other Terminal Fees', 'Other Terminal Fees')
ON CONFLICT DO NOTHING;

-- The SCACs (a container number's first four letters) whose fees a terminal does not take through this service.
CREATE TABLE IF NOT EXISTS FeeSCACnoFee (
    TerminalID int NOT NULL,
    SCAC       char(4) NOT NULL,
    PRIMARY KEY (TerminalID, SCAC)
);

INSERT INTO FeeSCACnoFee (TerminalID, SCAC) VALUES (1, 'ZIMU') ON CONFLICT DO NOTHING;

CREATE OR REPLACE FUNCTION TSP_GetFeeCodeMaster()
RETURNS TABLE ("SSA_Description" varchar, "Description" varchar, "ContainerFee_Cd" varchar)
LANGUAGE sql AS $$
    SELECT SSA_Description, Description, ContainerFee_Cd FROM FeeCodeMaster ORDER BY ContainerFee_Cd;
$$;

-- ErrorNumber 2 when the terminal does not take the container's fees through this service, else 0.
CREATE OR REPLACE FUNCTION FeeCheckSCACnoFee(TerminalID int, ContainerNumber varchar)
RETURNS TABLE ("ErrorNumber" int, "ErrorDescription" varchar)
LANGUAGE sql AS $$
    SELECT COALESCE(MAX(2), 0),
           COALESCE(MAX('The terminal does not take the fees of container ' || $2 || ' through this service.<br>'), '')
    FROM FeeSCACnoFee n
    WHERE n.TerminalID = $1 AND n.SCAC = upper(left($2, 4));
$$;
